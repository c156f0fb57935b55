/*
 * Declares two enums that disc preview uses to describe a drive. DRIVER_STORAGE_GTYPE holds fixed
 * numeric storage-state codes, and DriverDetectorState lists the detector's stages, from
 * uninitialized through initialization and verification to error.
 */
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using ASProxy;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;


namespace Bravenia.UI.Base.DiscPreview
{
    /// <summary>
    /// Values fall in numeric bands: 100–106 and 130–134, 200–202 and 210–215, 220–225, and 0xff
    /// (255). Casting an integer that falls in a gap gives an unnamed value rather than an error.
    /// </summary>
    public enum DRIVER_STORAGE_GTYPE
    {
        DRIVER_STORAGE_GTYPE_TOC_EMPTY = 100,
        DRIVER_STORAGE_GTYPE_TOC_BUILT_FINAL = 101,
        DRIVER_STORAGE_GTYPE_TOC_BUILT_FIRST = 102,
        DRIVER_STORAGE_GTYPE_TOC_BUILT_MED = 103,
        DRIVER_STORAGE_GTYPE_TOC_BUILT_LST = 104,
        DRIVER_STORAGE_GTYPE_TOC_BUILT_EMPTY = 105,
        DRIVER_STORAGE_GTYPE_TOC_BUILT_PTSCC = 106,
        DRIVER_STORAGE_GTYPE_TOC_FINAL = 130,
        DRIVER_STORAGE_GTYPE_TOC_MENU_FINAL = 131,
        DRIVER_STORAGE_GTYPE_TOC_MENU_BUILT_FINAL = 132,
        DRIVER_STORAGE_GTYPE_TOC_TITLE_FINAL = 133,
        DRIVER_STORAGE_GTYPE_TOC_TITLE_BUILT_FINAL = 134,


        DRIVER_STORAGE_GTYPE_FILESYTEM_EMPTY = 200,
        DRIVER_STORAGE_GTYPE_FILESYTEM_LST = 201,
        DRIVER_STORAGE_GTYPE_FILESYTEM_FINAL = 202,
        DRIVER_STORAGE_GTYPE_FILESYTEM_MEDIA_EMPTY = 210,
        DRIVER_STORAGE_GTYPE_FILESYTEM_MEDIA_LST = 211,
        DRIVER_STORAGE_GTYPE_FILESYTEM_MEDIA_FIRST = 212,
        DRIVER_STORAGE_GTYPE_FILESYTEM_MEDIA_MED = 213,
        DRIVER_STORAGE_GTYPE_FILESYTEM_MEDIA_FINAL = 214,
        DRIVER_STORAGE_GTYPE_FILESYTEM_MEDIA_AT_FIRST = 215,


        DRIVER_STORAGE_GTYPE_COMPLETE = 220,
        DRIVER_STORAGE_GTYPE_COMPLETE_EMPTY = 221,
        DRIVER_STORAGE_GTYPE_COMPLETE_LST = 222,
        DRIVER_STORAGE_GTYPE_COMPLETE_FIRST = 223,
        DRIVER_STORAGE_GTYPE_COMPLETE_MED = 224,
        DRIVER_STORAGE_GTYPE_COMPLETE_FINAL = 225,


        DRIVER_STORAGE_GTYPE_INDETERMINATE = 0xff


    }


    /// <summary>
    /// Members take implicit values 0 to 7 in declaration order, so default(DriverDetectorState) is
    /// UnInitialized, and inserting or reordering members changes the stored numbers.
    /// </summary>
    public enum DriverDetectorState
    {
        UnInitialized,

        Initializing,

        Initialized_OK,

        Initialized_NG,

        Verifying_Disc_Suitability,

        Verifying_OK,

        Verifying_NG,

        Error
    }
}
