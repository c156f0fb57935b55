// Stand-in for the authoring server's proxy library (ASProxy): the result codes it answers with.
namespace ASProxy
{
    public enum AuthoringServerResult
    {
        ASR_OK = 0,
        AuthoringServerResult_OK = ASR_OK,
        SUCCESS = ASR_OK,
        SUCCEEDED = ASR_OK,
        Success = ASR_OK,
        ASR_ERR_NOT_ENOUGH_MEMORY = 0x700,
        ASR_ERR_MENU_ROOT_COUNT_UNMATCH = 0x704,
        ASR_ERR_MENU_NOT_MATCH = 0x708,
        ASR_ERR_MENU_NOT_FOUND = 0x709,
        ASR_ERR_TEMPLATE_FILE_NOT_FOUND = 0x70A,
        ASR_ERR_TEMPLATE_TYPE_NOT_MATCH = 0x70B,

        // The server's start, burn and network failures as the editor's windows name them.
        InitializeFailed = 0x710,
        JavaRuntimeNotInstalled = 0x711,
        GENERIC_UNKNOWN = 0x712,
        ERROR_FILE = 0x720,
        ERROR_MALLOC = 0x721,
        ERROR_NOSPACE = 0x722,
        ERROR_LOGICAL_SPACE = 0x723,
        ERROR_OTHER = 0x724,
        ERROR_OFFLINE = 0x730,
        ERROR_RESOLVER = 0x731,
        ERROR_CREATESOCKET = 0x732,
        ERROR_ESTABLISH = 0x733,
        ERROR_SEND = 0x734,
        ERROR_HTTPAUTHORIZATION = 0x735,
        ERROR_HTTPBADREQUEST = 0x736,
        ERROR_HTTPNOTFOUND = 0x737,
        ERROR_HTTPINTERALSERVER = 0x738,
        ERROR_HTTPOTHER = 0x739,
    }
}
