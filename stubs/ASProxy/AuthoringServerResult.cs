// Stand-in for the authoring server's proxy library (ASProxy): the result codes it answers with.
namespace ASProxy
{
    public enum AuthoringServerResult
    {
        ASR_OK = 0,
        AuthoringServerResult_OK = ASR_OK,
        ASR_ERR_NOT_ENOUGH_MEMORY = 0x700,
        ASR_ERR_MENU_ROOT_COUNT_UNMATCH = 0x704,
        ASR_ERR_MENU_NOT_MATCH = 0x708,
        ASR_ERR_MENU_NOT_FOUND = 0x709,
        ASR_ERR_TEMPLATE_FILE_NOT_FOUND = 0x70A,
        ASR_ERR_TEMPLATE_TYPE_NOT_MATCH = 0x70B,
    }
}
