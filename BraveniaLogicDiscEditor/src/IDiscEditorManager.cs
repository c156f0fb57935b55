/*
 * Declares the disc-editing operations that a host drives through one manager. Setters supply the
 * disc model, an authoring server proxy, a stop callback, a UI type and a picture-loading
 * callback. The remaining calls load, change and save templates, categories, slide shows, detail
 * settings, the opening movie, the disc title, state and format, and the bitrate flag. Every bool
 * returned or taken here is marshalled as a single byte. GetLastError hands back a source code and
 * a type code through ref parameters.
 */
using System;
using Bravenia.Model;
using Temujin.Model;
using ASProxy;
using System.Runtime.InteropServices;
using System.Threading;

namespace Bravenia.Logic.DiscEditor
{
    /// <summary>
    /// TYPE_UNKNOWN is pinned to 0, so a default-initialised UIType reads as unknown, and the later
    /// members take the values 1 to 4 in order.
    /// </summary>
    public enum UIType
    {
        TYPE_UNKNOWN = 0,
        TYPE_DETAILSETTING,
        TYPE_TEMPLATE,
        TYPE_SLIDESHOW,
        TYPE_DISCFORMAT
    }

    public interface IDiscEditorManager
    {
        void SetChangeUICallback(IChangeUICallback callback);
        void BeginLoadPicture();
        /// <summary>
        /// A ManualResetEvent stays signalled until it is reset, so setting it once releases every
        /// thread waiting on it.
        /// </summary>
        ManualResetEvent GetManualResetEvent();

        /// <summary>
        /// U1 makes the bool cross to unmanaged code as one byte rather than the default four-byte
        /// Win32 BOOL, so both sides must agree on that width.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool SetDiscModel(IDiscModel discModel);

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetAuthoringServerInterface(IAuthoringServerProxy pAuthoringServerProxy);

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetCallBackImplInterface(IDiscEditorCallBackImpl pImpl);

        /// <summary>
        /// The parameter is System.Enum, not UIType, so any enum value compiles here and the type
        /// system does not limit it to the UIType members.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool SetUItype(Enum type);

        [return: MarshalAs(UnmanagedType.U1)]
        bool Initialize();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveDefaultTemplateInfo();

        DiscFormatSelect GetDiscFormat();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetDiscFormat(DiscFormatSelect discFormat);

        [return: MarshalAs(UnmanagedType.U1)]
        bool InitlializeTemplateCollection();

        [return: MarshalAs(UnmanagedType.U1)]
        bool ReleaseCollection();

        CategoryCollection GetCategoryCollection();

        TemplateCollection GetTemplateCollection();

        [return: MarshalAs(UnmanagedType.U1)]
        bool ChangeTemplate(UInt32 tempIndex);

        [return: MarshalAs(UnmanagedType.U1)]
        bool ChangeCategory(UInt32 cateIndex);

        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveTemplate(LGuid cateGuid, UInt32 tempIndex);

        [return: MarshalAs(UnmanagedType.U1)]
        bool LoadAndSaveTemplateInfo();

        /// <summary>
        /// bIsOnlyDVD is also marshalled as a single byte, matching the return value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool LoadTemplates_All([MarshalAs(UnmanagedType.U1)] bool bIsOnlyDVD);

        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveDetailSettingInfo(DetailSettingInfo detailSetting);

        DetailSettingInfo LoadDefaultDetailSettingInfo();

        [return: MarshalAs(UnmanagedType.U1)]
        bool InitlizeSlideShowCollection();

        [return: MarshalAs(UnmanagedType.U1)]
        bool ReleaseSlideShowCollection();

        [return: MarshalAs(UnmanagedType.U1)]
        bool LoadDefaultSlideShowInfo();

        SlideShowCollection GetSlideShowCollection();

        [return: MarshalAs(UnmanagedType.U1)]
        bool ChangeTransitionType(UInt32 transitionIndex);

        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveSlideShow(SlideShowCollection slideShow);

        string GetDiscTitle();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetDiscTitle(string title);

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetDiscState(DISC_STATE state);

        DISC_STATE GetDiscState();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveOpenningMovie(OpenningMovieInfo openningMovie);

        OpenningMovieInfo LoadOpenningMovie();

        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveTemplateDetailSetting(TemplateDetailSetting openningMovie);

        TemplateDetailSetting LoadTemplateDetailSetting();

        [return: MarshalAs(UnmanagedType.U1)]
        bool LoadAdjustBitrate();

        /// <summary>
        /// flag uses the same one-byte marshalling as the return value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveAdjustBitrate([MarshalAs(UnmanagedType.U1)] bool flag);

        /// <summary>
        /// The value comes back through the ref argument, apart from the bool result, so C#
        /// requires the caller's variable to be assigned before the call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetUsableTemplates(ref UInt32 usableTemplates);

        [return: MarshalAs(UnmanagedType.U1)]
        bool LoadUsableTemplates();

        [return: MarshalAs(UnmanagedType.U1)]
        bool LoadCategoryID();

        /// <summary>
        /// There is no return value, so both codes arrive only through the two ref ints.
        /// </summary>
        void GetLastError(ref int errSource, ref int errType);

        /// <summary>
        /// This overload takes both GUIDs as strings and writes both the category index and the
        /// template index back by ref.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool JudgeTemplateIndexThroughGuid(UInt32 discType, string cateGuid, string temGuid, ref UInt32 cateID, ref UInt32 temID);

        /// <summary>
        /// This overload takes an extra LGuid for the template and writes back only the template
        /// index, so there is no category index output.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool JudgeTemplateIndexThroughGuid(UInt32 discType, string cateGuid, string temGuid, LGuid templateGuid, ref UInt32 temID);

        [return: MarshalAs(UnmanagedType.U1)]
        bool SetASDiscType(DiscFormatSelect discFormat);
    }
}
