using PbCore;

namespace PbAreas
{
    /// <summary>
    /// Shows material and can find the item of a file.
    /// </summary>
    public interface IMaterialSelectChangeMessager : IMessager
    {
        IMaterialAdvanceBase FindMaterialItem(MaterialArrayList materialList);

        void OnMaterialSelectedChanged();
    }
}
