// Stand-in for the authoring server's proxy library (ASProxy): the server's template catalogue.
// discType is 0 for DVD, 1 for HDMV and 2 for BD-J.
namespace ASProxy
{
    public interface ITemplateProxy
    {
        AuthoringServerResult GetNumberOfCategories(ref uint count, uint discType);
        AuthoringServerResult GetCategoryInfo(uint index, ASProxyCategoryInfo info, uint discType);
        AuthoringServerResult GetNumberOfTemplate(LGuid categoryID, ref uint count, uint discType);
        AuthoringServerResult GetTemplateInfo(LGuid categoryID, uint index, ASProxyTemplateInfo info, uint discType);
    }
}
