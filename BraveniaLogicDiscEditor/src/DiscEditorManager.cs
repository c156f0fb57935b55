/*
 * Connects a disc model to an authoring-server proxy. It loads template categories, templates and
 * slideshow transitions from the server into observable collections for the UI, and writes the
 * user's choices back into the model. The expected order is SetDiscModel, then
 * SetAuthoringServerInterface, then Initialize. Initialize fetches the template and slideshow
 * proxies and the usable-format bit set, then resolves each usable format's default template into
 * a remembered pair of category and template indices. SetDiscFormat moves the server disc type and
 * the current indices to the new format, InitlializeTemplateCollection and ChangeCategory fill the
 * lists, and BeginLoadPicture runs a background thread that passes thumbnails to
 * IChangeUICallback. GUIDs are matched as the uppercase dashed strings from ConvertGuidToString,
 * and each server failure stores source 1001 with the result code for GetLastError.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading;
using Bravenia.Model;
using Temujin.Model;
using Bravenia.Utility;
using ASProxy;
using System.Security;
using System.Security.Cryptography;
using System.Security.Policy;

namespace Bravenia.Logic.DiscEditor
{
    public partial class DiscEditorManager : IDiscEditorManager, IPowerObserverCLI, IDisposable
    {
        #region Initialize

        /// <summary>
        /// Receives template thumbnails. BeginLoadPicture and the background picture loader both
        /// call it without a null check, so SetChangeUICallback must run before either of them.
        /// </summary>
        public IChangeUICallback m_ChangeUICallback = null;
        /// <summary>
        /// The disc being edited; template, slideshow, title and setting choices are written into
        /// it. Most methods return false or null while it is unset, but several read it without any
        /// check.
        /// </summary>
        private IDiscModel m_discModel;
        /// <summary>
        /// Source of the template proxy, the slideshow proxy and the usable-format bit set. It must
        /// be set through SetAuthoringServerInterface before Initialize.
        /// </summary>
        private IAuthoringServerProxy m_pAuthoringServerProxy;
        /// <summary>
        /// Set by LoadTemplateProxyInterface. Every category and template query goes through it
        /// together with a disc type code.
        /// </summary>
        private ITemplateProxy m_pTemplateProxy;
        /// <summary>
        /// Set by LoadSlideShowProxyInterface. It answers the transition count and the per-index
        /// transition queries.
        /// </summary>
        private ISlideShowProxy m_pSlideShowProxy;
        /// <summary>
        /// Wrapper that receives the category list. InitlializeTemplateCollection creates it and
        /// ReleaseCollection drops it.
        /// </summary>
        private CategoryCollection m_pCategoryCollection;
        private TemplateCollection m_pTemplateCollection;
        /// <summary>
        /// One entry per server category, in server order. Entry i carries CategoryIndex i, so an
        /// index chosen in the UI is also a server position.
        /// </summary>
        private ObservableCollection<CategoryInfo> m_pCategoryList;
        /// <summary>
        /// Holds the templates of the current category only. ChangeCategory clears and refills it,
        /// and the picture thread works from a snapshot of it.
        /// </summary>
        private ObservableCollection<TemplateInfo> m_pTemplateList;
        /// <summary>
        /// Position of the selected category in the server list for m_asDiscType. ChangeCategory
        /// stores it even when the change then fails.
        /// </summary>
        private uint m_currentCategoryIndex;
        private uint m_currentTemplateIndex;
        /// <summary>
        /// Category GUIDs kept parallel to m_pCategoryList: entry i belongs to the category at
        /// index i. ChangeCategory uses this to turn an index into a GUID for the template queries.
        /// </summary>
        private ObservableCollection<LGuid> m_pCategoryID;
        /// <summary>
        /// Server disc type code passed to every template query: 0 DVD, 1 HDMV, 2 BD-J.
        /// SetASDiscType sets it, and LoadTemplates_All can force it to 0.
        /// </summary>
        private uint m_asDiscType;
        private SlideShowCollection m_pSlideShowCollection;
        /// <summary>
        /// Transition entries built by LoadSlideShowCollections. The TransitionIndex of each entry
        /// is its server position.
        /// </summary>
        private ObservableCollection<SlideShowData> m_pTransitionList;
        /// <summary>
        /// Server position of the selected transition. LoadFirstTransition reads it, and
        /// SaveSlideShow overwrites it from the collection passed in.
        /// </summary>
        private uint m_currentTransitionIndex;
        private PowerManager m_powerManager;
        /// <summary>
        /// Bit set of usable formats reported by the server. It stays 0 until LoadUsableTemplates
        /// succeeds, and with 0 no default templates are resolved.
        /// </summary>
        private uint m_usableTemplates;
        private const string m_powerManagerType = "DiscEditor";
        private const string STR_0 = "0";
        /// <summary>
        /// Receives the stop request sent from ShutDownOn.
        /// </summary>
        private IDiscEditorCallBackImpl m_pDiscEditorImpl;
        /// <summary>
        /// Starts as UIType.TYPE_UNKNOWN. ShutDownOn sends nothing until SetUItype stores some
        /// other value.
        /// </summary>
        private Enum m_pUIType;
        /// <summary>
        /// A new unstarted thread is created by each successful ChangeCategory, and
        /// BeginLoadPicture starts it. A Thread object can be started only once.
        /// </summary>
        private Thread m_pictureThreadObject;
        private ManualResetEvent m_manualevent;
        /// <summary>
        /// Category and template indices remembered for each format. LoadDefaultTemplateOfAllFormat
        /// seeds them, SaveUserSettingOfTemplate updates them, and LoadDefaultTemplateInformation
        /// copies the pair of the current format into the current indices.
        /// </summary>
        private uint BDJ_CategoryID;
        private uint BDJ_TemplateID;
        private uint HDMV_CategoryID;
        private uint HDMV_TemplateID;
        private uint DVD_CategoryID;
        private uint DVD_TemplateID;
        /// <summary>
        /// Last error pair. Source 1001 marks a server failure, and m_errType then holds the server
        /// result code. A later success does not clear either value.
        /// </summary>
        private int m_errSource;
        private int m_errType;

        /// <summary>
        /// Every field starts empty or zero. A new manager therefore has no model, proxies or
        /// collections, and disc type 0, until the setters and Initialize run.
        /// </summary>
        public DiscEditorManager()
        {
            this.m_discModel = null;
            this.m_pAuthoringServerProxy = null;
            this.m_pTemplateProxy = null;
            this.m_pSlideShowProxy = null;
            this.m_pCategoryCollection = null;
            this.m_pTemplateCollection = null;
            this.m_pCategoryList = null;
            this.m_pTemplateList = null;
            this.m_currentCategoryIndex = 0;
            this.m_currentTemplateIndex = 0;
            this.m_pCategoryID = null;
            this.m_asDiscType = 0;
            this.m_pSlideShowCollection = null;
            this.m_pTransitionList = null;
            this.m_currentTransitionIndex = 0;
            this.m_usableTemplates = 0;
            this.m_pDiscEditorImpl = null;
            this.m_pUIType = UIType.TYPE_UNKNOWN;
            this.BDJ_CategoryID = 0;
            this.BDJ_TemplateID = 0;
            this.HDMV_CategoryID = 0;
            this.HDMV_TemplateID = 0;
            this.DVD_CategoryID = 0;
            this.DVD_TemplateID = 0;
            this.m_errSource = 0;
            this.m_errType = 0;
            this.m_powerManager = null;
            // The power manager is obtained here, but this manager is attached to it only in
            // SetCallBackImplInterface.
            this.m_powerManager = PowerManager.GetPowermanager();
            // The event starts unsignaled. GetManualResetEvent hands it out to callers.
            this.m_manualevent = new ManualResetEvent(false);
        }
        void dl()
        {
          
        }
        public virtual void SetChangeUICallback(IChangeUICallback callback)
        {
            m_ChangeUICallback = callback;
        }
        /// <summary>
        /// Hands the prepared picture thread to the UI callback, then starts it, so the callback
        /// sees the thread before it runs.
        /// </summary>
        public virtual void BeginLoadPicture()
        {
            // m_ChangeUICallback must have been set through SetChangeUICallback before this call.
            m_ChangeUICallback.BeginLoad(m_pictureThreadObject);
            // The thread must come from a ChangeCategory call made after the previous start,
            // because starting the same Thread twice throws. Without any successful ChangeCategory
            // the field is null.
            m_pictureThreadObject.Start();

        }
        /// <summary>
        /// A null argument is rejected with false, and the previous model stays in place.
        /// </summary>
        public virtual bool SetDiscModel(IDiscModel discModel)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscModel"), 65, "SetDiscModel", "begin", "devuser");
            if (discModel != null)
            {
                this.m_discModel = discModel;
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscModel"), 71, "SetDiscModel_success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscModel"), 75, "SetDiscModel, Param is null", "end", "devuser");
            return false;
        }
        /// <summary>
        /// A null proxy is rejected with false, and the previous proxy stays in place. Initialize
        /// and the Load*ProxyInterface methods need this proxy.
        /// </summary>
        public virtual bool SetAuthoringServerInterface(IAuthoringServerProxy pAuthoringServerProxy)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetAuthoringServerInterface"), 81, "SetAuthoringServerInterface", "begin", "devuser");
            if (pAuthoringServerProxy != null)
            {
                this.m_pAuthoringServerProxy = pAuthoringServerProxy;
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetAuthoringServerInterface"), 87, "SetAuthoringServerInterface_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetAuthoringServerInterface"), 91, "SetAuthoringServerInterface, param is null", "end", "devuser");
            return false;
        }
        public virtual bool SetCallBackImplInterface(IDiscEditorCallBackImpl pImpl)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetCallBackImplInterface"), 97, "SetCallBackImplInterface", "begin", "devuser");
            // This registers with the power manager even when pImpl is null. SetUItype keeps
            // it registered.
            this.m_powerManager.Attcach(this);
            if (pImpl != null)
            {
                this.m_pDiscEditorImpl = pImpl;
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetCallBackImplInterface"), 104, "SetCallBackImplInterface_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetCallBackImplInterface"), 108, "SetCallBackImplInterface_ param is null", "end", "devuser");
            return false;
        }
        public virtual bool SetUItype(Enum type)
        {
            // Setting the UI type leaves this manager registered once for power notifications,
            // because ShutDownOn checks the UI type.
            this.m_powerManager.Detach(this);
            this.m_pUIType = type;
            this.m_powerManager.Attcach(this);
            return true;
        }
        /// <summary>
        /// Each step runs only when the step before it succeeded, and the first false is returned
        /// as is. Proxies loaded before a failing step stay set.
        /// </summary>
        public virtual bool Initialize()
        {
            // The usable formats must be loaded before the default template of each format.
            if (!this.LoadTemplateProxyInterface() || !this.LoadSlideShowProxyInterface() || !this.LoadUsableTemplates())
            {
                return false;
            }
            // Also needs SetDiscModel to have run first, because without a model this step returns
            // false.
            return this.LoadDefaultTemplateOfAllFormat();
        }
        #endregion

        #region Load datas from AS to BLL
        /// <summary>
        /// Asks the server proxy for its template interface. Every template and category query in
        /// this class depends on the result.
        /// </summary>
        public bool LoadTemplateProxyInterface()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadTemplateProxyInterface"), 123, "LoadTemplateProxyInterface", "begin", "devuser");
            if (this.m_pAuthoringServerProxy != null)
            {
                ITemplateProxy templateInterface = this.m_pAuthoringServerProxy.GetTemplateInterface();
                // The result is stored before the null check, so a failed call also clears any
                // template proxy set earlier.
                this.m_pTemplateProxy = templateInterface;
                if (templateInterface == null)
                {
                    return false;
                }
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadTemplateProxyInterface"), 133, "LoadTemplateProxyInterface_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadTemplateProxyInterface"), 137, "LoadTemplateProxyInterface, AuthoringServer's instance is null", "end", "devuser");
            return false;
        }
        /// <summary>
        /// Asks the server's disc image interface for its slideshow interface. Transition loading
        /// and saving depend on the result.
        /// </summary>
        public bool LoadSlideShowProxyInterface()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowProxyInterface"), 143, "LoadSlideShowProxyInterface", "begin", "devuser");
            if (this.m_pAuthoringServerProxy != null)
            {
                ISlideShowProxy slideShowInterface = this.m_pAuthoringServerProxy.GetDiscImageProxyInterface().GetSlideShowInterface();
                // Stored before the null check, so a failed call also clears any slideshow proxy
                // set earlier.
                this.m_pSlideShowProxy = slideShowInterface;
                if (slideShowInterface == null)
                {
                    return false;
                }
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowProxyInterface"), 152, "LoadSlideShowProxyInterface_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowProxyInterface"), 156, "LoadSlideShowProxyInterface, AuthoringServer's instance is null", "end", "devuser");
            return false;
        }
        /// <summary>
        /// Resolves the model's default category and template GUIDs of each usable format into
        /// server indices, and keeps them as that format's remembered pair.
        /// </summary>
        public bool LoadDefaultTemplateOfAllFormat()
        {
            string pTemplateID = null;
            string pCategoryID = null;
            if (this.m_discModel == null)
            {
                return false;
            }
            pTemplateID = string.Empty;
            pCategoryID = string.Empty;
            uint CategoryID = 0;
            // These outputs are shared by all three formats. JudgeTemplateIndexThroughGuid writes
            // them only on a match, and a miss returns before they are stored, so a pair from one
            // format never lands in another.
            uint TemplateID = 0;
            // m_usableTemplates is a bit set: 1 means DVD, 2 means HDMV and 4 means BD-J, so 3, 5,
            // 6 and 7 are the combinations. For example, 6 loads defaults for HDMV and BD-J but
            // not DVD.
            if (1 == this.m_usableTemplates || 3 == this.m_usableTemplates || 5 == this.m_usableTemplates || 7 == this.m_usableTemplates)
            {
                // pTemplateID and pCategoryID are reused for each format, so each
                // LoadDefaultDiscTemplateInfo call must overwrite them before they are resolved to
                // indices.
                this.m_discModel.LoadDefaultDiscTemplateInfo(DISC_FORMAT.DISC_FORMAT_DVD, ref pTemplateID, ref pCategoryID);
                // The first argument (0 DVD, 1 HDMV, 2 BD-J) matches the disc type codes set in
                // SetASDiscType. A failure here returns false, and no later format is loaded.
                if (!this.JudgeTemplateIndexThroughGuid(0, pCategoryID, pTemplateID, ref CategoryID, ref TemplateID))
                {
                    return false;
                }
                this.DVD_CategoryID = CategoryID;
                this.DVD_TemplateID = TemplateID;
            }
            if (2 == this.m_usableTemplates || 3 == this.m_usableTemplates || 6 == this.m_usableTemplates || 7 == this.m_usableTemplates)
            {
                this.m_discModel.LoadDefaultDiscTemplateInfo(DISC_FORMAT.DISC_FORMAT_HDMV, ref pTemplateID, ref pCategoryID);
                // The HDMV pair is resolved under disc type 1, whatever m_asDiscType currently
                // holds.
                if (!this.JudgeTemplateIndexThroughGuid(1, pCategoryID, pTemplateID, ref CategoryID, ref TemplateID))
                {
                    return false;
                }
                this.HDMV_CategoryID = CategoryID;
                this.HDMV_TemplateID = TemplateID;
            }
            if (4 == this.m_usableTemplates || 5 == this.m_usableTemplates || 6 == this.m_usableTemplates || 7 == this.m_usableTemplates)
            {
                this.m_discModel.LoadDefaultDiscTemplateInfo(DISC_FORMAT.DISC_FORMAT_BDJ, ref pTemplateID, ref pCategoryID);
                if (!this.JudgeTemplateIndexThroughGuid(2, pCategoryID, pTemplateID, ref CategoryID, ref TemplateID))
                {
                    return false;
                }
                this.BDJ_CategoryID = CategoryID;
                this.BDJ_TemplateID = TemplateID;
            }
            // With m_usableTemplates at 0 or above 7, none of the three blocks runs, and true is
            // returned with the remembered pairs unchanged.
            return true;
        }
   

        /// <summary>
        /// Copies the transition at m_currentTransitionIndex into the model's slideshow. That
        /// covers its name, plugin ID, file path and transition ID, and the plugin ID also goes
        /// into PlugGuid. m_pSlideShowProxy and m_discModel must both be set, because neither is
        /// checked here.
        /// </summary>
        public bool LoadFirstTransition()
        {
            ASProxyTransitionInfo transInfo = new ASProxyTransitionInfo();
            if (transInfo == null)
            {
                return false;
            }
            // Reads the transition at the current index, which is 0 after
            // LoadDefaultSlideShowInfomation.
            AuthoringServerResult transitionInfo = m_pSlideShowProxy.GetTransitionInfo(m_currentTransitionIndex, transInfo);
            if (transitionInfo != 0)
            {
                // Server failures record source 1001 and the server result code, which callers
                // read back through GetLastError.
                this.m_errSource = 1001;
                this.m_errType = (int)transitionInfo;
                return false;
            }
            
            // The setters act on the object that GetSlideShow returns, so the model's slideshow is
            // changed field by field rather than replaced.
            this.m_discModel.GetSlideShow().SetName(transInfo.GetName());
            LGuid pluginIDGuid = new LGuid();
            if (pluginIDGuid == null)
            {
                return false;
            }
            LGuid temp = transInfo.GetPluginID();
            this.m_discModel.GetSlideShow().SetPluginID(this.ConvertGuidToString(temp));
            // PlugGuid is stored uppercase. ConvertGuidToString already returns uppercase, so this
            // ToUpper changes nothing but keeps the stored form fixed.
            this.m_discModel.PlugGuid = this.ConvertGuidToString(temp).ToUpper();
            this.m_discModel.GetSlideShow().SetTransitionFilePath(transInfo.GetTransitionFilePath());
            LGuid tranIDGuid = new LGuid();
            if (tranIDGuid == null)
            {
                return false;
            }
            LGuid temp2 = transInfo.GetTransitionID();
            // The transition ID is stored in the ConvertGuidToString form.
            // LoadSlideShowCollections compares against that form to reselect this transition.
            this.m_discModel.GetSlideShow().SetTransitionID(this.ConvertGuidToString(temp2));
            return true;
        }
      
        #endregion

        #region Discformat, UI and global
        /// <summary>
        /// Returns null while no model is set.
        /// </summary>
        public virtual DiscFormatSelect GetDiscFormat()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetDiscFormat"), 589, "GetDiscFormat", "begin", "devuser");
            if (this.m_discModel == null)
            {
                return null;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetDiscFormat"), 594, "GetDiscFormat", "end", "devuser");
            return this.m_discModel.GetDiscFormat();
        }
        /// <summary>
        /// Switches the disc to a new format and moves the server disc type, the region-based
        /// detail settings and the current template indices along with it.
        /// </summary>
        public virtual bool SetDiscFormat(DiscFormatSelect discFormat)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscFormat"), 600, "SetDiscFormat", "begin", "devuser");
            if (this.m_discModel == null)
            {
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscFormat"), 603, "SetDiscFormat, DiscModel's instance is null", "end", "devuser");
                return false;
            }
            // Every format except BD-J resets the disc to a new-disc state. This happens before
            // the model accepts the format, so the state is reset even if SetDiscFormat then
            // fails.
            if (discFormat.GetDiscFormat() != DISC_FORMAT.DISC_FORMAT_BDJ)
            {
                // Only a format other than BD-J reaches this reset. A BD-J disc keeps its current
                // state.
                this.m_discModel.SetDiscState(DISC_STATE.DISC_STATE_NEW_DISC);
            }
            if (this.m_discModel.SetDiscFormat(discFormat))
            {
                // The server disc type must be updated first, because later template queries pass
                // m_asDiscType to the server.
                this.SetASDiscType(discFormat);
                // Settings never saved for this format take the region defaults.
                this.LoadSystemSettingForDetailSetting(this.m_discModel.LoadDefaultDetailSettingInfo());
              // Restores the category and template indices remembered for the new format, so
              // switching formats brings back the last choice made for that format.
              this.LoadDefaultTemplateInformation();
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscFormat"), 623, "SetDiscFormat_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscFormat"), 626, "SetDiscFormat, Set DiscFormat is failed", "end", "devuser");
            return false;
        }
        /// <summary>
        /// Copies the saved per-format category and template indices into the current ones. A
        /// format other than DVD, HDMV or BD-J leaves the current indices unchanged.
        /// </summary>
        public bool LoadDefaultTemplateInformation()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadDefaultTemplateInformation"), 632, "", "begin", "devuser");
            
            // Reads the model's format, so m_discModel must be set, because this method does not
            // check it.
            DiscFormatSelect discformat = this.m_discModel.GetDiscFormat();
            if (DISC_FORMAT.DISC_FORMAT_DVD == discformat.GetDiscFormat())
            {
                 m_currentCategoryIndex=DVD_CategoryID;
                 m_currentTemplateIndex= DVD_TemplateID;
            }
             if (DISC_FORMAT.DISC_FORMAT_HDMV == discformat.GetDiscFormat())
             {
                 m_currentCategoryIndex = HDMV_CategoryID;
                 m_currentTemplateIndex = HDMV_TemplateID;
             }
            if (DISC_FORMAT.DISC_FORMAT_BDJ == discformat.GetDiscFormat())
             {
                 m_currentCategoryIndex = BDJ_CategoryID;
                 m_currentTemplateIndex = BDJ_TemplateID;
             }
            
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadDefaultTemplateInformation"), 655, "", "end", "devuser");
            return true;
        }
        /// <summary>
        /// Finds the category that holds the model's current template ID by walking every category
        /// and its templates on the server. On the first match it writes that category ID into the
        /// model. It returns false on any server error or if nothing matches.
        /// </summary>
        public virtual bool LoadCategoryID()
        {
            if (this.m_discModel == null)
            {
                return false;
            }
            // The model's template ID string is the search key. It is compared exactly, so it must
            // already be in the ConvertGuidToString form.
            string guidstr1 = this.m_discModel.GetDiscTemplate().GetTemplateID();
            uint CategroyCount = 0;
            AuthoringServerResult authoringServerResult = this.m_pTemplateProxy.GetNumberOfCategories(ref CategroyCount, this.m_asDiscType);
            if (authoringServerResult != 0)
            {
                this.m_errSource = 1001;
                this.m_errType = (int)authoringServerResult;
                return false;
            }
            // With zero categories the search is skipped, and false is returned without any error
            // being stored.
            if (CategroyCount > 0)
            {
                for (uint j = 0; j < CategroyCount; j++)
                {

                    ASProxyCategoryInfo categoryInfoE = new ASProxyCategoryInfo();
                    if (categoryInfoE == null)
                    {
                        return false;
                    }
                    authoringServerResult = this.m_pTemplateProxy.GetCategoryInfo(j, categoryInfoE, this.m_asDiscType);
                    if (authoringServerResult != 0)
                    {
                        this.m_errSource = 1001;
                        this.m_errType = (int)authoringServerResult;
                        return false;
                    }
                    uint cate_templateCount = 0;
                    // The template count is asked per category by its GUID. A failure at any level
                    // stops the whole search and stores the error.
                    authoringServerResult = this.m_pTemplateProxy.GetNumberOfTemplate(categoryInfoE.GetCategoryID(), ref cate_templateCount, this.m_asDiscType);
                    if (authoringServerResult != 0)
                    {
                        this.m_errSource = 1001;
                        this.m_errType = (int)authoringServerResult;
                        return false;
                    }
                    if (cate_templateCount > 0)
                    {
                        for (uint i = 0; i < cate_templateCount; i++)
                        {
                            ASProxyTemplateInfo templateInfoE = new ASProxyTemplateInfo();
                            if (templateInfoE == null)
                            {
                                return false;
                            }
                            authoringServerResult = this.m_pTemplateProxy.GetTemplateInfo(categoryInfoE.GetCategoryID(), i, templateInfoE, this.m_asDiscType);
                            if (authoringServerResult != 0)
                            {
                                this.m_errSource = 1001;
                                this.m_errType = (int)authoringServerResult;
                                return false;
                            }
                            string guidstr2 = this.ConvertGuidToString(templateInfoE.GetTemplateID());
                            // Both sides are compared in the ConvertGuidToString form, so the
                            // model's template ID must be stored in that same uppercase, dashed
                            // form.
                            if (guidstr1 == guidstr2)
                            {
                                // Only the category ID is written. The model's template ID stays
                                // as it was.
                                this.m_discModel.GetDiscTemplate().SetCategoryID(this.ConvertGuidToString(categoryInfoE.GetCategoryID()));
                                return true;
                            }
                        }
                    }
                    
                }
            }
            // Reaching this point means no template matched. m_errSource and m_errType keep their
            // earlier values.
            return false;
        }

        #endregion


        #region Template
        /// <summary>
        /// Creates fresh category and template collections and their backing lists, replacing any
        /// earlier ones, then fills them from the server for the current disc type.
        /// </summary>
        public virtual bool InitlializeTemplateCollection()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".InitlializeTemplateCollection"), 891, "InitlializeTemplateCollection", "begin", "devuser");
            CategoryCollection categoryCollection = new CategoryCollection();
            this.m_pCategoryCollection = categoryCollection;
            if (categoryCollection == null)
            {
                return false;
            }
            TemplateCollection templateCollection = new TemplateCollection();
            this.m_pTemplateCollection = templateCollection;
            if (templateCollection == null)
            {
                return false;
            }
            ObservableCollection<CategoryInfo> pCategoryList = new ObservableCollection<CategoryInfo>();
            this.m_pCategoryList = pCategoryList;
            if (pCategoryList == null)
            {
                return false;
            }
            ObservableCollection<TemplateInfo> pTemplateList = new ObservableCollection<TemplateInfo>();
            this.m_pTemplateList = pTemplateList;
            if (pTemplateList == null)
            {
                return false;
            }
            ObservableCollection<LGuid> pCategoryID = new ObservableCollection<LGuid>();
            this.m_pCategoryID = pCategoryID;
            if (pCategoryID == null)
            {
                return false;
            }
           
            // The collections must be created first, because LoadTemplateCollections fills them.
            if (!this.LoadTemplateCollections())
            { 
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".InitlializeTemplateCollection"), 944, "InitlializeTemplateCollection_Fuction failed", "LoadTemplateCollections", "devuser");
                 return false;    
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".InitlializeTemplateCollection"), 948, "InitlializeTemplateCollection_Success", "begin", "devuser");
            return true;
        }
        /// <summary>
        /// Returns null before InitlializeTemplateCollection has run or after ReleaseCollection.
        /// </summary>
        public virtual CategoryCollection GetCategoryCollection()
        {
            return this.m_pCategoryCollection;
        }
        /// <summary>
        /// Passes cateList to the category collection's AddItem. Only the argument is checked, so
        /// m_pCategoryCollection must already exist.
        /// </summary>
        public void SetCategoryCollection(ObservableCollection<CategoryInfo> cateList)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetCategoryCollection"), 1005, "SetCategoryCollection", "begin", "devuser");
            if (cateList != null)
            {
                this.m_pCategoryCollection.AddItem(cateList);
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetCategoryCollection"), 1010, "SetCategoryCollection_Success", "end", "devuser");
                return;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetCategoryCollection"), 1014, "SetCategoryCollection, param is null", "end", "devuser");
        }
        /// <summary>
        /// Returns null before InitlializeTemplateCollection has run or after ReleaseCollection.
        /// </summary>
        public virtual TemplateCollection GetTemplateCollection()
        {
            return this.m_pTemplateCollection;
        }
        /// <summary>
        /// Passes tempList to the template collection's AddItem when that collection exists;
        /// otherwise it only logs.
        /// </summary>
        public void SetTemplateCollection(ObservableCollection<TemplateInfo> tempList)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetTemplateCollection"), 1026, "SetTemplateCollection", "begin", "devuser");
            if (this.m_pTemplateCollection != null)
            {
                this.m_pTemplateCollection.AddItem(tempList);
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetTemplateCollection"), 1031, "SetTemplateCollection_Success", "end", "devuser");
                return;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetTemplateCollection"), 1035, "SetTemplateCollection", "end", "devuser");
        }
        /// <summary>
        /// Records the chosen template position and forwards it to the template collection. It does
        /// not query the server or check the index against the template list.
        /// </summary>
        public virtual bool ChangeTemplate(uint tempIndex)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".ChangeTemplate"), 1042, "ChangeTemplate", "begin", "devuser");
            // The index is stored even when the collection is null and false is returned.
            m_currentTemplateIndex = tempIndex;
            if (this.m_pTemplateCollection != null)
            {
                this.m_pTemplateCollection.SetCurrentTemplateIndex(tempIndex);
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".ChangeTemplate"), 1051, "ChangeTemplate_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".ChangeTemplate"), 1055, "ChangeTemplate, m_pTemplateCollection,template collection is null", "end", "devuser");
            return false;
        }
        /// <summary>
        /// Fills the category list of the current disc type from the server, then the templates
        /// of the category and template remembered for the format.
        /// </summary>
        public bool LoadTemplateCollections()
        {
            uint categoryCount = 0;
            AuthoringServerResult authoringServerResult = this.m_pTemplateProxy.GetNumberOfCategories(ref categoryCount, this.m_asDiscType);
            // The loop stops at the first server failure, and categories read before it stay in
            // both lists.
            for (uint i = 0; authoringServerResult == 0 && i < categoryCount; i++)
            {
                ASProxyCategoryInfo categoryInfoE = new ASProxyCategoryInfo();
                authoringServerResult = this.m_pTemplateProxy.GetCategoryInfo(i, categoryInfoE, this.m_asDiscType);
                if (authoringServerResult == 0)
                {
                    // The name entry and the GUID entry are added together, which keeps
                    // m_pCategoryList and m_pCategoryID parallel.
                    this.m_pCategoryList.Add(new CategoryInfo { CategoryName = categoryInfoE.GetName(), CategoryIndex = i });
                    this.m_pCategoryID.Add(categoryInfoE.GetCategoryID());
                }
            }
            if (authoringServerResult != 0)
            {
                this.m_errSource = 1001;
                this.m_errType = (int)authoringServerResult;
                return false;
            }
            // When called from InitlializeTemplateCollection, m_pTemplateList is still empty at
            // this point; ChangeCategory below fills it.
            this.SetCategoryCollection(this.m_pCategoryList);
            this.SetTemplateCollection(this.m_pTemplateList);
            // Selects the remembered category, then the remembered template. For example,
            // m_currentCategoryIndex 3 with only two categories makes ChangeCategory fail, so
            // ChangeTemplate is not called and false is returned.
            return this.ChangeCategory(this.m_currentCategoryIndex) && this.ChangeTemplate(this.m_currentTemplateIndex);
        }
        /// <summary>
        /// Refills the template list with the templates of the chosen category and prepares the
        /// thread that loads their pictures (BeginLoadPicture starts it).
        /// </summary>
        public virtual bool ChangeCategory(uint cateIndex)
        {
            this.m_currentCategoryIndex = cateIndex;
            // The bound check uses the GUID list. With 4 categories, an index of 4 or more returns
            // false after the index has already been stored.
            if (this.m_pCategoryCollection == null || cateIndex >= this.m_pCategoryID.Count)
            {
                return false;
            }
            this.m_pCategoryCollection.SetCurrentCategoryIndex(cateIndex);
            LGuid categoryID = this.m_pCategoryID[(int)cateIndex];
            uint templateCount = 0;
            AuthoringServerResult authoringServerResult = this.m_pTemplateProxy.GetNumberOfTemplate(categoryID, ref templateCount, this.m_asDiscType);
            // The list is cleared even when the count query failed, so a failure here leaves an
            // empty template list.
            this.m_pTemplateList.Clear();
            for (uint i = 0; authoringServerResult == 0 && i < templateCount; i++)
            {
                ASProxyTemplateInfo templateInfoE = new ASProxyTemplateInfo();
                authoringServerResult = this.m_pTemplateProxy.GetTemplateInfo(categoryID, i, templateInfoE, this.m_asDiscType);
                if (authoringServerResult == 0)
                {
                    // TemplateIndex is the server position, which ChangeTemplate and SaveTemplate
                    // take as the template index.
                    this.m_pTemplateList.Add(new TemplateInfo { TemplateName = templateInfoE.GetName(), TemplateIndex = i, ThumbnailPath = templateInfoE.GetThumbnailPath() });
                }
            }
            if (authoringServerResult != 0)
            {
                this.m_errSource = 1001;
                this.m_errType = (int)authoringServerResult;
                return false;
            }
            // The thread is only prepared here; BeginLoadPicture starts it. A failed refill
            // returns above and leaves the earlier thread object in place.
            this.m_pictureThreadObject = new Thread(this.LoadTemplatePictures);
            this.m_pictureThreadObject.IsBackground = true;
            return true;
        }
        /// <summary>
        /// Runs on the picture thread. It builds a bitmap for each template thumbnail that exists
        /// on disk, passes it to the UI callback with its position, and then signals the end.
        /// </summary>
        private void LoadTemplatePictures()
        {
            // A snapshot is taken so that the loop works on a fixed array even if ChangeCategory
            // refills the list while pictures are loading.
            TemplateInfo[] templates = this.m_pTemplateList.ToArray();
            for (int i = 0; i < templates.Length; i++)
            {
                // Templates without a thumbnail on disk are skipped, so the positions passed to
                // LoadPicture can have gaps. Each i still matches the template's place in the
                // list.
                if (System.IO.File.Exists(templates[i].ThumbnailPath))
                {
                    System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                    bitmapImage.BeginInit();
                    // OnLoad reads the whole image during EndInit, so the file is not held open
                    // afterwards.
                    bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri(templates[i].ThumbnailPath);
                    bitmapImage.EndInit();
                    // Freezing makes the bitmap read-only, which lets the UI thread use an image
                    // that was built on this thread.
                    bitmapImage.Freeze();
                    this.m_ChangeUICallback.LoadPicture(i, bitmapImage);
                }
            }
            // Called after the loop whether or not any picture was found.
            this.m_ChangeUICallback.LoadPictureFinish();
        }
        /// <summary>
        /// Writes the template at tempIndex of the category cateGuid into the disc model and
        /// remembers it as the choice for the current format.
        /// </summary>
        public virtual bool SaveTemplate(LGuid cateGuid, uint tempIndex)
        {
            // Writes the template at tempIndex of the category cateGuid into the disc model, and
            // remembers it as the choice for the current format.
            if (this.m_discModel == null || this.m_pTemplateProxy == null)
            {
                return false;
            }
            ASProxyTemplateInfo templateInfoE = new ASProxyTemplateInfo();
            AuthoringServerResult authoringServerResult = this.m_pTemplateProxy.GetTemplateInfo(cateGuid, tempIndex, templateInfoE, this.m_asDiscType);
            if (authoringServerResult != 0)
            {
                this.m_errSource = 1001;
                this.m_errType = (int)authoringServerResult;
                return false;
            }
            // Both IDs are turned into the uppercase dashed form before they go into the model.
            // LoadCategoryID and JudgeTemplateIndexThroughGuid compare against exactly that form.
            string cateID = this.ConvertGuidToString(cateGuid);
            string tempID = this.ConvertGuidToString(templateInfoE.GetTemplateID());
            this.m_discModel.GetDiscTemplate().SetCategoryID(cateID);
            this.m_discModel.GetDiscTemplate().SetTemplateID(tempID);
            uint cateIndex = 0;
            uint temIndex = 0;
            // The model is updated even if this reverse lookup fails; only the remembered
            // per-format pair depends on it.
            if (this.JudgeTemplateIndexThroughGuid(this.m_asDiscType, cateID, tempID, ref cateIndex, ref temIndex))
            {
                this.SaveUserSettingOfTemplate(cateIndex, temIndex);
            }
            return true;
        }
        /// <summary>
        /// Writes the current category and template of the format into the disc model.
        /// </summary>
        public virtual bool LoadAndSaveTemplateInfo()
        {
            if (this.m_pTemplateProxy == null)
            {
                return false;
            }
            ASProxyCategoryInfo categoryInfoE = new ASProxyCategoryInfo();
            // m_currentCategoryIndex is used as the server's category position for the current
            // disc type, so it must have been chosen under the same m_asDiscType.
            AuthoringServerResult authoringServerResult = this.m_pTemplateProxy.GetCategoryInfo(this.m_currentCategoryIndex, categoryInfoE, this.m_asDiscType);
            if (authoringServerResult != 0)
            {
                this.m_errSource = 1001;
                this.m_errType = (int)authoringServerResult;
                return false;
            }
            // The category GUID read above and the current template position go to SaveTemplate,
            // which writes both IDs into the model.
            return this.SaveTemplate(categoryInfoE.GetCategoryID(), this.m_currentTemplateIndex);
        }
        /// <summary>
        /// Writes the category and template remembered for the current format into the disc model.
        /// </summary>
        public virtual bool SaveDefaultTemplateInfo()
        {
            if (this.m_discModel == null)
            {
                return false;
            }
            // Overwrites the current indices with the remembered pair of the format before saving,
            // so an index chosen in the UI but not yet saved is replaced.
            this.LoadDefaultTemplateInformation();
            return this.LoadAndSaveTemplateInfo();
        }
        /// <summary>
        /// Drops the references only. After this, ChangeCategory and ChangeTemplate return false
        /// until InitlializeTemplateCollection runs again.
        /// </summary>
        public virtual bool ReleaseCollection()
        {
            this.m_pCategoryCollection = null;
            this.m_pTemplateCollection = null;
            this.m_pCategoryList = null;
            this.m_pTemplateList = null;
            this.m_pCategoryID = null;
            return true;
        }
        /// <summary>
        /// Loads the categories and templates of the start format; DVD when only DVD is usable.
        /// </summary>
        public virtual bool LoadTemplates_All(bool bIsOnlyDVD)
        {
            if (bIsOnlyDVD)
            {
                // Without the flag, the disc type already set through SetASDiscType is kept. A new
                // manager starts at 0 either way.
                this.m_asDiscType = 0;
            }
            return this.InitlializeTemplateCollection();
        }
        /// <summary>
        /// Searches the server lists of discType for the category whose GUID string equals
        /// cateGuid, and inside it the template whose GUID string equals temGuid. On a match it
        /// writes their positions to cateID and temID. For example, the category at position 2
        /// holding the template at position 5 gives cateID 2 and temID 5.
        /// </summary>
        public virtual bool JudgeTemplateIndexThroughGuid(uint discType, string cateGuid, string temGuid, ref uint cateID, ref uint temID)
        {
            if (this.m_pTemplateProxy == null)
            {
                return false;
            }
            uint categoryCount = 0;
            AuthoringServerResult authoringServerResult = this.m_pTemplateProxy.GetNumberOfCategories(ref categoryCount, discType);
            for (uint j = 0; authoringServerResult == 0 && j < categoryCount; j++)
            {
                ASProxyCategoryInfo categoryInfoE = new ASProxyCategoryInfo();
                authoringServerResult = this.m_pTemplateProxy.GetCategoryInfo(j, categoryInfoE, discType);
                // A category that fails to load also leaves a non-zero result. That result ends
                // the outer loop through its condition instead of moving on to the next category.
                if (authoringServerResult != 0 || this.ConvertGuidToString(categoryInfoE.GetCategoryID()) != cateGuid)
                {
                    continue;
                }
                uint templateCount = 0;
                authoringServerResult = this.m_pTemplateProxy.GetNumberOfTemplate(categoryInfoE.GetCategoryID(), ref templateCount, discType);
                for (uint i = 0; authoringServerResult == 0 && i < templateCount; i++)
                {
                    ASProxyTemplateInfo templateInfoE = new ASProxyTemplateInfo();
                    authoringServerResult = this.m_pTemplateProxy.GetTemplateInfo(categoryInfoE.GetCategoryID(), i, templateInfoE, discType);
                    if (authoringServerResult == 0 && this.ConvertGuidToString(templateInfoE.GetTemplateID()) == temGuid)
                    {
                        cateID = j;
                        temID = i;
                        return true;
                    }
                }
            }
            // A plain miss with no server error returns false without touching the stored error.
            // The ref outputs keep their incoming values in both cases.
            if (authoringServerResult != 0)
            {
                this.m_errSource = 1001;
                this.m_errType = (int)authoringServerResult;
            }
            return false;
        }
        /// <summary>
        /// Finds the index of the template temGuid in the category cateGuid and copies its GUID
        /// into templateGuid.
        /// </summary>
        public virtual bool JudgeTemplateIndexThroughGuid(uint discType, string cateGuid, string temGuid, LGuid templateGuid, ref uint temID)
        {
            uint cateID = 0;
            if (!this.JudgeTemplateIndexThroughGuid(discType, cateGuid, temGuid, ref cateID, ref temID))
            {
                return false;
            }
            ASProxyCategoryInfo categoryInfoE = new ASProxyCategoryInfo();
            ASProxyTemplateInfo templateInfoE = new ASProxyTemplateInfo();
            // The found category is read again to get its GUID, and then the template at temID to
            // get the template's LGuid.
            this.m_pTemplateProxy.GetCategoryInfo(cateID, categoryInfoE, discType);
            this.m_pTemplateProxy.GetTemplateInfo(categoryInfoE.GetCategoryID(), temID, templateInfoE, discType);
            // templateGuid must be an object created by the caller. Its four parts are set from
            // the found template's ID.
            templateGuid.SetData1(templateInfoE.GetTemplateID().GetData1());
            templateGuid.SetData2(templateInfoE.GetTemplateID().GetData2());
            templateGuid.SetData3(templateInfoE.GetTemplateID().GetData3());
            templateGuid.SetData4(templateInfoE.GetTemplateID().GetData4());
            return true;
        }
        #endregion

        #region DetailSetting
        /// <summary>
        /// Stores detailSetting in the model and tells the server about a changed work folder
        /// first. Only the argument is checked, so m_discModel must be set.
        /// </summary>
        public virtual bool SaveDetailSettingInfo(DetailSettingInfo detailSetting)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveDetailSettingInfo"), 1258, "SaveDetailSettingInfo", "begin", "devuser");
            if (detailSetting != null)
            {
                //设置了新的WorkFolder
                if (!(this.m_discModel.GetDetailSetting().ASPathWorkFolder.Equals(detailSetting.ASPathWorkFolder))
                    && (this.m_pAuthoringServerProxy != null))
                {
                    this.m_pAuthoringServerProxy.SetWorkFolder(detailSetting.ASPathWorkFolder);
                }

                // The server hears about a new work folder before the model takes the settings, so
                // it keeps that folder even when SetDetailSetting returns false.
                if (this.m_discModel.SetDetailSetting(detailSetting))
                {
                    LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveDetailSettingInfo"), 1270, "SaveDetailSettingInfo_Success", "end", "devuser");
                    return true;
                }
                return false;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveDetailSettingInfo"), 1278, "SaveDetailSettingInfo, param is null", "end", "devuser");
            return false;
        }
        /// <summary>
        /// Returns the model's current detail setting object, or null while no model is set.
        /// </summary>
        public virtual DetailSettingInfo LoadDefaultDetailSettingInfo()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadDefaultDetailSettingInfo"), 1285, "LoadDefaultDetailSettingInfo", "begin", "devuser");
            if (this.m_discModel == null)
            {
                return null;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadDefaultDetailSettingInfo"), 1292, "LoadDefaultDetailSettingInfo", "end", "devuser");
            return this.m_discModel.GetDetailSetting();
        }
        #endregion
        #region  SlideShow

        /// <summary>
        /// Only resets the selected transition to the first one; it does not contact the server.
        /// </summary>
        public bool LoadDefaultSlideShowInfomation()
        {
            this.m_currentTransitionIndex = 0;
            return true;
        }

        /// <summary>
        /// Gives the disc model's slideshow the server's first transition.
        /// </summary>
        public virtual bool LoadDefaultSlideShowInfo()
        {
            // Because the index is reset to 0 first, LoadFirstTransition always reads server
            // transition 0 here.
            return this.LoadDefaultSlideShowInfomation() && this.LoadFirstTransition();
        }

        /// <summary>
        /// Copies the model's slideshow options into the slideshow collection. It then rebuilds the
        /// transition list from the server and selects the entry whose ID matches the model's
        /// transition.
        /// </summary>
        public bool LoadSlideShowCollections()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowCollections"), 1305, "LoadSlideShowCollections", "begin", "devuser");
            IDiscModel discModel = this.m_discModel;
            // Both the model and the slideshow collection must exist. InitlizeSlideShowCollection
            // creates the collection before calling this method.
            if ((discModel != null) && (this.m_pSlideShowCollection != null))
            {
                // These five values go from the model to the collection; SaveSlideShow copies them
                // back the other way.
                this.m_pSlideShowCollection.SetAudioFile(discModel.GetSlideShow().GetAudioFile());
                this.m_pSlideShowCollection.PictureSpan = this.m_discModel.GetSlideShow().GetShowPictureSpan();
                this.m_pSlideShowCollection.AutoAdjust = this.m_discModel.GetSlideShow().GetAutoAdjustFlag();
                this.m_pSlideShowCollection.UseCaption = this.m_discModel.GetSlideShow().GetShowingCaptionCase();
                this.m_pSlideShowCollection.RandomTransition = this.m_discModel.GetSlideShow().GetRandomtransitionUseCase();
                uint templateCount = 0;
                AuthoringServerResult authoringServerResult = this.m_pSlideShowProxy.GetNumOfTransition(ref templateCount);
                if (authoringServerResult != 0)
                {
                    this.m_errSource = 1001;
                    this.m_errType = (int)authoringServerResult;
                    LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowCollections"), 1326, "LoadSlideShowCollections, get number of transition from is failed", "end", "devuser");
                    return false;
                }
                // The model's transition ID, in ConvertGuidToString form, is the key for choosing
                // the current entry.
                string tranIDStr = this.m_discModel.GetSlideShow().GetTransitionID();
                // The list is cleared and rebuilt only when the server reports at least one
                // transition. With zero transitions, the previous list and index are kept.
                if (templateCount > 0)
                {
                    // The list is cleared before filling, so repeated loads do not add duplicate
                    // entries.
                    this.m_pTransitionList.Clear();
                    for (uint i = 0; i < templateCount; i++)
                    {
                        ASProxyTransitionInfo transInfoE = new ASProxyTransitionInfo();
                        if (transInfoE == null)
                        {
                            return false;
                        }
                        authoringServerResult = this.m_pSlideShowProxy.GetTransitionInfo(i, transInfoE);
                        if (authoringServerResult != 0)
                        {
                            this.m_errSource = 1001;
                            this.m_errType = (int)authoringServerResult;
                            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowCollections"), 1349, "LoadSlideShowCollections, get transition info is failed", "end", "devuser");
                            return false;
                        }
                        SlideShowData ssData = new SlideShowData();
                        if (ssData == null)
                        {
                            return false;
                        }
                        ssData.TransitionFilePath = transInfoE.GetTransitionFilePath();
                        // TransitionIndex holds the server position, which ChangeTransitionType
                        // and SaveSlideShow use as the transition index.
                        ssData.TransitionIndex = i;
                        ssData.TransitionName = transInfoE.GetName();
                        // If several entries share the model's transition ID, the last one wins.
                        // If none match, the current transition index keeps its earlier value.
                        if (tranIDStr == this.ConvertGuidToString(transInfoE.GetTransitionID()))
                        {
                            this.m_currentTransitionIndex = i;
                            this.m_pSlideShowCollection.SetCurrentTransitionIndex(i);
                        }
                        this.m_pTransitionList.Add(ssData);
                    }
                    // The list is handed on only after every entry is in. A failure partway
                    // through returns before this, with a partly filled list.
                    this.SetSlideShowCollection(this.m_pTransitionList);
                }
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowCollections"), 1375, "LoadSlideShowCollections_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".LoadSlideShowCollections"), 1317, "LoadSlideShowCollections, DiscModel and SlideShow collection is null", "end", "devuser");
            return false;
        }

        /// <summary>
        /// Creates a new slideshow collection and transition list, replacing any earlier ones, and
        /// fills them from the model and the server.
        /// </summary>
        public virtual bool InitlizeSlideShowCollection()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".InitlizeSlideShowCollection"), 1381, "InitlizeSlideShowCollection", "begin", "devuser");
            SlideShowCollection slideShowCollection = new SlideShowCollection();
            this.m_pSlideShowCollection = slideShowCollection;
            if (slideShowCollection == null)
            {
                return false;
            }
            ObservableCollection<SlideShowData> transitionList = new ObservableCollection<SlideShowData>();
            this.m_pTransitionList = transitionList;
            if (transitionList == null)
            {
                return false;
            }
            // LoadSlideShowCollections needs both the collection and the transition list created
            // above. Without them it returns false.
            if (!this.LoadSlideShowCollections())
            {
                return false;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".InitlizeSlideShowCollection"), 1404, "InitlizeSlideShowCollection_Success", "begin", "devuser");
            return true;
        }

        /// <summary>
        /// Returns null before InitlizeSlideShowCollection has run or after
        /// ReleaseSlideShowCollection.
        /// </summary>
        public virtual SlideShowCollection GetSlideShowCollection()
        {
            return this.m_pSlideShowCollection;
        }

        /// <summary>
        /// Drops the references only. After this, LoadSlideShowCollections and ChangeTransitionType
        /// return false until InitlizeSlideShowCollection runs again.
        /// </summary>
        public virtual bool ReleaseSlideShowCollection()
        {
            this.m_pSlideShowCollection = null;
            this.m_pTransitionList = null;
            return true;
        }

        /// <summary>
        /// Passes the list to the collection's AddItem only when both exist; otherwise it only
        /// logs.
        /// </summary>
        public void SetSlideShowCollection(ObservableCollection<SlideShowData> slideShowList)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetSlideShowCollection"), 1436, "SetSlideShowCollection", "begin", "devuser");
            if (this.m_pSlideShowCollection != null && slideShowList != null)
            {
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetSlideShowCollection"), 1440, "SetSlideShowCollection_Success", "end", "devuser");
                this.m_pSlideShowCollection.AddItem(slideShowList); 
            }
            else
            {
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetSlideShowCollection"), 1445, "SetSlideShowCollection, param and SlideShow collection is null", "end", "devuser");
            }
        }
       
        /// <summary>
        /// Records the chosen transition position and forwards it to the slideshow collection. It
        /// does not check the index against the transition list or ask the server.
        /// </summary>
        public virtual bool ChangeTransitionType(uint transitionIndex)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".ChangeTransitionType"), 1452, "ChangeTransitionType", "begin", "devuser");
            // The index is stored even when the slideshow collection is null and false is
            // returned.
            this.m_currentTransitionIndex = transitionIndex;
            if (this.m_pSlideShowCollection != null)
            {
                this.m_pSlideShowCollection.SetCurrentTransitionIndex(transitionIndex);
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".ChangeTransitionType"), 1461, "ChangeTransitionType_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".ChangeTransitionType"), 1466, "ChangeTransitionType, SlideShow collection is null", "end", "devuser");
            return false;
        }

        /// <summary>
        /// Builds a new SlideShowInfo from the UI's slideshow collection and stores it in the
        /// model, replacing the model's slideshow.
        /// </summary>
        public virtual bool SaveSlideShow(SlideShowCollection slideShow)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveSlideShow"), 1477, "SaveSlideShow", "begin", "devuser");
            if (slideShow != null)
            {
                // The collection's selection becomes the manager's current transition index first,
                // and it stays even if a later step fails.
                this.m_currentTransitionIndex = slideShow.GetCurrentTransitionIndex();
                SlideShowInfo slideInfo = new SlideShowInfo();
                if (slideInfo == null)
                {
                    return false;
                }
                slideInfo.SetAudioFile(slideShow.GetAudioFile());
                slideInfo.SetAutoAdjustFlag(slideShow.AutoAdjust);
                slideInfo.SetRandomtransitionUseCase(slideShow.RandomTransition);
                slideInfo.SetShowingCaptionCase(slideShow.UseCaption);
                slideInfo.SetShowPictureSpan(slideShow.PictureSpan);
                // Only DVD discs take the transition name, plugin, file path and ID from the
                // server. Other formats save the slideshow without transition details.
                if (this.m_discModel.GetDiscFormat().GetDiscFormat() == DISC_FORMAT.DISC_FORMAT_DVD)
                {
                    ASProxyTransitionInfo transInfo = new ASProxyTransitionInfo();
                    if (transInfo == null)
                    {
                        return false;
                    }
                    // The index comes from the passed collection, not from
                    // m_currentTransitionIndex, although both hold the same value after the
                    // assignment above.
                    AuthoringServerResult authoringServerResult = this.m_pSlideShowProxy.GetTransitionInfo(slideShow.GetCurrentTransitionIndex(), transInfo);
                    if (authoringServerResult != 0)
                    {
                        this.m_errSource = 1001;
                        this.m_errType = (int)authoringServerResult;
                        LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveSlideShow"), 1501, "SaveSlideShow, get TransitionInfo from AS failed!", "end", "devuser");
                        return false;
                    }
                    slideInfo.SetName(transInfo.GetName());
                    slideInfo.SetPluginID(this.ConvertGuidToString(transInfo.GetPluginID()));
                    slideInfo.SetTransitionFilePath(transInfo.GetTransitionFilePath());
                    slideInfo.SetTransitionID(this.ConvertGuidToString(transInfo.GetTransitionID()));
                }
                // Hands the built info to SaveSlideShowInfo, which passes it to the model's
                // SetSlideShow.
                this.SaveSlideShowInfo(slideInfo);
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveSlideShow"), 1513, "SaveSlideShow_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveSlideShow"), 1517, "SaveSlideShow, SlideShow is null", "end", "devuser");
            return false;
        }

        #endregion
        #region Disc
        /// <summary>
        /// Only the argument is checked, so m_discModel must be set.
        /// </summary>
        public virtual bool SaveSlideShowInfo(SlideShowInfo slideShow)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveSlideShowInfo"), 1523, "SaveSlideShowInfo", "begin", "devuser");
            if (slideShow != null)
            {
                if (this.m_discModel.SetSlideShow(slideShow))
                {
                    LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveSlideShowInfo"), 1529, "SaveSlideShowInfo_Success", "end", "devuser");
                    return true;
                }
                return false;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveSlideShowInfo"), 1537, "SaveSlideShowInfo, param is null", "end", "devuser");
    
            return false;
        }
        
        /// <summary>
        /// Returns null while no model is set.
        /// </summary>
        public virtual string GetDiscTitle()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetDiscTitle"), 1544, "GetDiscTitle", "begin", "devuser");
            if (this.m_discModel == null)
            {
                return null;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetDiscTitle"), 1551, "GetDiscTitle", "end", "devuser");
            return this.m_discModel.GetDiscTitle();
        }
        /// <summary>
        /// A null title and a missing model both end in false with the same log entry. A model that
        /// rejects the title also gives false, but without a log entry.
        /// </summary>
        public virtual bool SetDiscTitle(string title)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscTitle"), 1557, "SetDiscTitle", "begin", "devuser");
            if (title != null)
            {
                IDiscModel discModel = this.m_discModel;
                if (discModel != null)
                {
                    if (discModel.SetDiscTitle(title))
                    {
                        LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscTitle"), 1563, "SetDiscTitle_Success", "end", "devuser");
                        return true;
                    }
                    return false;
                }
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscTitle"), 1571, "SetDiscTitle, param and m_discModel is null", "end", "devuser");
            return false;
        }

        /// <summary>
        /// Passes the state straight to the model; false only means that no model is set.
        /// </summary>
        public virtual bool SetDiscState(DISC_STATE state)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscState"), 1578, "SetDiscState", "begin", "devuser");
            IDiscModel discModel = this.m_discModel;
            if (discModel != null)
            {
                discModel.SetDiscState(state);
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscState"), 1584, "SetDiscState_Success", "end", "devuser");
                return true;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetDiscState"), 1589, "SetDiscState, m_discModel is null", "end", "devuser");
            return false;
        }

        /// <summary>
        /// Only the argument is checked, so m_discModel must be set before this call.
        /// </summary>
        public virtual bool SaveOpenningMovie(OpenningMovieInfo openningMovie) 
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveOpenningMovie"), 1601, "SaveOpenningMovie", "begin", "devuser");
            if (openningMovie != null)
            {
                if (this.m_discModel.SetOpenningMovie(openningMovie))
                {
                    LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveOpenningMovie"), 1607, "SaveOpenningMovie_Success", "end", "devuser");
                    return true;
                }
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveOpenningMovie"), 1612, "SaveOpenningMovie, setOpenningMovie is failed", "end", "devuser");
                return false;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveOpenningMovie"), 1616, "SaveOpenningMovie, param is null", "end", "devuser");
            return false;
        }

        /// <summary>
        /// Returns null while no model is set; otherwise it returns the model's opening movie
        /// object.
        /// </summary>
        public virtual OpenningMovieInfo LoadOpenningMovie()
        {
            IDiscModel discModel = this.m_discModel;
            if (discModel == null)
            {
                return null;
            }
            return discModel.GetOpenningMovie();
        }
        /// <summary>
        /// The argument goes to the model's SetTemplateDetailSetting. Only the argument is checked,
        /// so m_discModel must be set.
        /// </summary>
        public virtual  bool SaveTemplateDetailSetting(TemplateDetailSetting openningMovie)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveTemplateDetailSetting"), 1633, "SaveTemplateDetailSetting", "begin", "devuser");
            if (openningMovie != null)
            {
                if (this.m_discModel.SetTemplateDetailSetting(openningMovie))
                {
                    LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveTemplateDetailSetting"), 1639, "SaveTemplateDetailSetting", "end", "devuser");
                    return true;
                }
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveTemplateDetailSetting"), 1644, "SaveTemplateDetailSetting, SaveTemplateDetailSetting is failed", "end", "devuser");
                return false;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SaveTemplateDetailSetting"), 1649, "SaveTemplateDetailSetting, param is null", "end", "devuser");
            return false;
        }
        /// <summary>
        /// Returns null while no model is set; otherwise it returns the model's template detail
        /// setting.
        /// </summary>
        public virtual TemplateDetailSetting LoadTemplateDetailSetting()
        {
            IDiscModel discModel = this.m_discModel;
            if (discModel == null)
            {
                return null;
            }
            return discModel.GetTemplateDetailSetting();
        }

        public virtual bool LoadAdjustBitrate() 
        {
            // m_discModel must be set first, because this method does not check it for null.
            return this.m_discModel.GetAdjustBitrate();
        }

        /// <summary>
        /// Passes the flag to the model; false only means that no model is set.
        /// </summary>
        public virtual bool SaveAdjustBitrate(bool flag)
        {
            IDiscModel discModel = this.m_discModel;
            if (discModel != null)
            {
                discModel.SetAdjustBitrate(flag);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the cached bit set without asking the server. The value is 0 until
        /// LoadUsableTemplates succeeds, and this method returns true in every case.
        /// </summary>
        public virtual bool GetUsableTemplates(ref uint usableTemplates)
        {
            usableTemplates = m_usableTemplates;
            return true;
        }
        /// <summary>
        /// Fetches the usable-format bit set from the server. A server failure is stored for
        /// GetLastError, and a missing server proxy returns false without storing an error.
        /// </summary>
        public virtual bool LoadUsableTemplates()
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetUsableTemplates"), 1693, "GetUsableTemplates", "begin", "devuser");
            if (this.m_pAuthoringServerProxy != null)
            {
                // The server writes the format bit set straight into m_usableTemplates.
                // LoadDefaultTemplateOfAllFormat depends on this value having been loaded first.
                AuthoringServerResult authoringServerResult = this.m_pAuthoringServerProxy.GetUsableThemes(ref this.m_usableTemplates);
                if (authoringServerResult == 0)
                {
                    LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetUsableTemplates"), 1700, "GetUsableTemplates_Success", "end", "devuser");
                    return true;
                }
                this.m_errSource = 1001;
                this.m_errType = (int)authoringServerResult;
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetUsableTemplates"), 1705, "GetUsableTemplates, GetUsableThemes from AS is failed", "end", "devuser");
                return false;
            }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".GetUsableTemplates"), 1709, "GetUsableTemplates, As instance is null", "end", "devuser");
            return false;
        }
        #endregion
        #region Other operation

        /// <summary>
        /// Maps the disc format to the server's disc type code: DVD 0, HDMV 1, BD-J 2. Any other
        /// format leaves m_asDiscType unchanged and returns false.
        /// </summary>
        public virtual bool SetASDiscType(DiscFormatSelect discFormat)
        {
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetASDiscType"), 1715, "SetASDiscType", "begin", "devuser");
            if (DISC_FORMAT.DISC_FORMAT_DVD == discFormat.GetDiscFormat())
            {
                this.m_asDiscType = 0;
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetASDiscType"), 1720, "SetASDiscType_Success", "end", "devuser");
                return true;
            }
            if (DISC_FORMAT.DISC_FORMAT_HDMV == discFormat.GetDiscFormat())
            {
                this.m_asDiscType = 1;
                LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetASDiscType"), 1727, "SetASDiscType_Success", "end", "devuser");
                return true;
            }
             if (DISC_FORMAT.DISC_FORMAT_BDJ == discFormat.GetDiscFormat())
             {
                 this.m_asDiscType = 2;
                 LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetASDiscType"), 1734, "SetASDiscType_Success", "end", "devuser");
                 return true;
             }
            LogWrite.GetLogWrite().Log("DiscEditor/BLL/DiscEditorManager.cs", string.Concat(base.GetType().ToString(), ".SetASDiscType"), 1739, "SetASDiscType, disc format error", "end", "devuser");
            return false;
        }
        /// <summary>
        /// Remembers the user's category and template for the current format only, so that
        /// LoadDefaultTemplateInformation can restore them when the user returns to that format.
        /// </summary>
        public void SaveUserSettingOfTemplate(uint cateID, uint tempID)
        {
            // The slot is chosen by the model's format, while SaveTemplate finds the indices under
            // m_asDiscType. The two agree after SetDiscFormat. A format other than the three
            // leaves every slot unchanged.
            DiscFormatSelect discformat = this.m_discModel.GetDiscFormat();
            if (DISC_FORMAT.DISC_FORMAT_DVD == discformat.GetDiscFormat())
            {
                DVD_CategoryID = cateID;
                DVD_TemplateID = tempID;
            }
            if (DISC_FORMAT.DISC_FORMAT_HDMV == discformat.GetDiscFormat())
            {
                HDMV_CategoryID = cateID;
                HDMV_TemplateID = tempID;
            }
            if (DISC_FORMAT.DISC_FORMAT_BDJ == discformat.GetDiscFormat())
            {
                BDJ_CategoryID = cateID;
                BDJ_TemplateID = tempID;
            }
        }
        const string SYSTEM_SETTING_XML_PATH = "\\vmpRegionConf.xml";
        /// <summary>
        /// Fills parts of the model's detail setting from the region configuration according to bit
        /// flags: 1 video system, 2 first day of week, 4 date format. For example, flag 5 sets the
        /// video system and date format and leaves the first day unchanged.
        /// </summary>
        public void LoadSystemSettingForDetailSetting(ushort flag)
        {
            // A zero flag returns before the region file is read or anything is saved.
            if (0 == flag)
            {
                return;
            }
            // The region configuration is read from the application's base directory.
            string path = AppDomain.CurrentDomain.BaseDirectory + SYSTEM_SETTING_XML_PATH;
            // The RegionConfig is built whenever flag is non-zero. A flag above 7 matches no
            // branch below, but the save at the end still runs.
            vmp.RegionConfig regionConfig = new vmp.RegionConfig(path);
            //videoSystemModel
            if (1 == flag || 3 == flag || 5 == flag || 7 == flag)
            {
                this.SetVideoModel(regionConfig);
            }
            //FirstDayOfTheWeek
            if (2 == flag || 3 == flag || 6 == flag || 7 == flag)
            {
                DayOfWeek _day = regionConfig.GetFirstDayOfWeek();
                this.m_discModel.GetDetailSetting().SetFirstDayForOneweek(_day);
            }
            //DateFormat
            if (4 == flag || 5 == flag || 6 == flag || 7 == flag)
            {
                this.SetDateFormat(regionConfig);
            }

            //将对系统所做的修改写进vmp文件
            IDiscModel _discModel = this.m_discModel;
            // m_discModel is null-checked only for this save; the branches above call it without a
            // check.
            if (_discModel != null)
            {
                _discModel.SaveSystemSettingForDetailSetting();
            }
        }
        /// <summary>
        /// 设置dateformat
        /// </summary>
        /// <param name="regionConfig"></param>
        public void SetDateFormat(vmp.RegionConfig regionConfig)
        {
            // A date format not listed in the cases leaves the model's BD-J date format unchanged.
            switch (regionConfig.GetDateFormat())
            {
                case vmp.RegionConfig.DateFormat.MM_DD_YYYY:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_MM_DD_YYYY);
                    break;
                case vmp.RegionConfig.DateFormat.YYYY_MM_DD:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_YYYY_MM_DD);
                    break;
                case vmp.RegionConfig.DateFormat.DD_MM_YYYY:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_DD_MM_YYYY);
                    break;
                case vmp.RegionConfig.DateFormat.MM_DD_YY:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_MM_DD__YY);
                    break;
                case vmp.RegionConfig.DateFormat.YYYY_M_DD:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_YYYY_M_DD);
                    break;
                case vmp.RegionConfig.DateFormat.MM_DD_YYYYX:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_MM_DD_YYYYX);
                    break;
                case vmp.RegionConfig.DateFormat.YYYY_DD_MMX:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_DD_MM_YYYYX);
                    break;
                case vmp.RegionConfig.DateFormat.YYYY_G_DD:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_YYYY_G_DD);
                    break;
                case vmp.RegionConfig.DateFormat.YYYY_DD_G:
                    this.m_discModel.GetDetailSetting().SetBDJDateFormat(DATE_FORMAT.F_YYYY_DD_G);
                    break;

            }
        }
        /// <summary>
        /// 设置videoModel
        /// </summary>
        /// <param name="regionConfig"></param>
        public void SetVideoModel(vmp.RegionConfig regionConfig)
        {
            // Any format other than NTSC or PAL leaves the model's video system unchanged.
            vmp.RegionConfig.VideoFormat videoFormat = regionConfig.GetVideoFormat();
            if (vmp.RegionConfig.VideoFormat.VIDEO_NTSC == videoFormat)
            {
                this.m_discModel.GetDetailSetting().SetVideoSystemModel(VIDEO_SYSTEM_MODEL.VIDEO_NTSC);
            }
            else if (vmp.RegionConfig.VideoFormat.VIDEO_PAL == videoFormat)
            {
                this.m_discModel.GetDetailSetting().SetVideoSystemModel(VIDEO_SYSTEM_MODEL.VIDEO_PAL);
            }
        }
        /// <summary>
        /// 设置一周的第一天
        /// </summary>
        /// <param name="regionConfig"></param>
        public void SetFirstDay(vmp.RegionConfig regionConfig)
        {
            // Performs the same step as the first-day branch of LoadSystemSettingForDetailSetting,
            // for callers that need only that value.
            DayOfWeek _day = regionConfig.GetFirstDayOfWeek();
            this.m_discModel.GetDetailSetting().SetFirstDayForOneweek(_day);
        }




        /// <summary>
        /// Left-pads str with '0' up to n characters. For example, ("1A", 8) gives "0000001A". A
        /// string already n characters or longer is returned unchanged.
        /// </summary>
        public string AutoAdjust(string str, int n)
        {
            string utc = str;
            // str must not be null, because its Length is read. An empty string with n 4 becomes
            // "0000".
            if (str.Length != n)
            {
                int i = n - str.Length;
                if (0 < i)
                {
                    //补缺
                    for (uint h = (uint)i; h > 0; h--)
                    {
                        utc = "0" + utc;
                    }
                }
            }
            return utc;
        }
        public string ConvertGuidToString(LGuid lGuid)
        {
            string str1, str2, str3, str4, str5, str6, str7, str8;
            uint data1 = lGuid.GetData1();
            // The "x" format gives lowercase hex with no leading zeros. Each part is therefore
            // uppercased here and padded to its fixed width by AutoAdjust.
            str4 = data1.ToString("x").ToUpper();
            str4 = AutoAdjust(str4, 8);
            ushort data2 = lGuid.GetData2();
            str3 = data2.ToString("x").ToUpper();
            str3 = AutoAdjust(str3, 4);
            ushort data3 = lGuid.GetData3();
            str2 = data3.ToString("x").ToUpper();
            str2 = AutoAdjust(str2, 4);
            // GetData4 must return at least eight bytes. The str variables are not numbered in
            // output order; the return statement sets the order.
            byte i19 = lGuid.GetData4()[0];
            str1 = i19.ToString("x").ToUpper();
            str1 = AutoAdjust(str1, 2);
            byte i18 = lGuid.GetData4()[1];
            str8 = i18.ToString("x").ToUpper();
            str8 = AutoAdjust(str8, 2);
            byte i17 = lGuid.GetData4()[2];
            str7 = i17.ToString("x").ToUpper();
            str7 = AutoAdjust(str7, 2);
            byte i16 = lGuid.GetData4()[3];
            str6 = i16.ToString("x").ToUpper();
            str6 = AutoAdjust(str6, 2);
            byte i15 = lGuid.GetData4()[4];
            str5 = i15.ToString("x").ToUpper();
            str5 = AutoAdjust(str5, 2);
            byte i14 = lGuid.GetData4()[5];
            string str9 = i14.ToString("x").ToUpper();
            str9 = AutoAdjust(str9, 2);
            byte i13 = lGuid.GetData4()[6];
            string str10 = i13.ToString("x").ToUpper();
            str10 = AutoAdjust(str10, 2);
            byte i12 = lGuid.GetData4()[7];
            string str11 = i12.ToString("x").ToUpper();
            str11 = AutoAdjust(str11, 2);
            string str12 = "-";
            // This builds the 8-4-4-4-12 form: Data1, Data2, Data3, then Data4 bytes 0-1 and bytes
            // 2-7. Each part is uppercase hex padded with leading zeros. For example, Data1 0x1A
            // gives "0000001A". String comparisons elsewhere in this class depend on this exact
            // form.
            return str4 + str12 + str3 + str12 + str2 + str12 + str1 + str8 + str12 + str7 + str6 + str5 + str9 + str10 + str11;
        }
        /// <summary>
        /// Returns the last stored error pair. Successful calls do not clear it, so it is
        /// meaningful only right after a false return.
        /// </summary>
        public virtual void GetLastError(ref int errSource, ref int errType)
        {
            errSource = m_errSource;
            errType = m_errType;
        }
        /// <summary>
        /// Lets callers store their own error pair in the same fields that GetLastError reads.
        /// </summary>
        public void SetErrorCode(int errSource, int errType)
        {
            m_errSource = errSource;
            m_errType = errType;
        } 
        #endregion

        #region IPowerObserverCLI
        /// <summary>
        /// Accepts every power notification and does nothing with it.
        /// </summary>
        virtual public bool Notify(uint wParam)
        {
            return true;
        }
        /// <summary>
        /// Returns the same text as m_powerManagerType, written here as a separate literal.
        /// </summary>
        virtual public string GetModelName()
        {
            return "DiscEditor";
        }
        /// <summary>
        /// m_discModel must be set first, because this method does not check it for null.
        /// </summary>
        public virtual DISC_STATE GetDiscState()
        {
            return m_discModel.GetDiscState();
        }
        virtual public void SleepOn()
        {
        }
        virtual public void SleepRecover()
        {
        }
        virtual public void ShutDownOn()
        {
            // The stop request is sent only when a callback has been set and a UI type other than
            // TYPE_UNKNOWN has been set.
            if (this.m_pDiscEditorImpl != null
                && !UIType.TYPE_UNKNOWN.Equals(m_pUIType))
            {
                m_pDiscEditorImpl.NotifyStopProgram(StopProgram.STOP_PROGRAM);
            }
        }
        /// <summary>
        /// Returns the same event on every call. The constructor creates it unsignaled.
        /// </summary>
        public virtual ManualResetEvent GetManualResetEvent()
        {
            return m_manualevent;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Uses the standard dispose pattern: the virtual overload does the work, and finalization
        /// is suppressed afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Does nothing here. A subclass can override it to release its own resources when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
