/*
 * A preview-screen title text box: it adds to TitleTextBox's length-limited editing the
 * IDynamicControl members, which are a CommandInformation, a TitleEditCommandProcesser built
 * around this box, and two collections of bound properties and attached operations. Each Add
 * method attaches its item before storing it, and each Clear method detaches every stored item
 * before emptying the list. This keeps every attach matched by one detach, provided callers clear
 * before they discard the control or add the same item again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Bravenia.Logic;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// タイトル・日付編集コントロールで使う
    /// プレビュー画面上の編集テキストボックス
    /// </summary>
	class LayoutTitleTextBox : TitleTextBox, IDynamicControl
	{
		private const string D_EDIT_TIP_9_1		= "D_EDIT_TIP_9_1";
		///コマンド情報
		private CommandInformation m_commandInformation;
				
		///子コントロール識別フラグ
		private bool				m_isSunControl;
		///コマンド実行者
		private CommandProcesser	m_commandProcesser;
		///プロパティのコレクション
		private Collection<IControlMBingdingProperty> m_PropertysCollection = new Collection<IControlMBingdingProperty>();
		
		///操作のコレクション
		private Collection<IControlOperation> m_OperationsCollection = new Collection<IControlOperation>();
		
		/// <summary>
		/// コンストラクター
		/// </summary>
		/// <param name="cmdinfo">テキストボックス用コマンド情報</param>
        /// <param name="maxLetterNum">テキストボックス文字列の最大数</param>
        public LayoutTitleTextBox(CommandInformation cmdinfo, int maxLetterNum) : base(maxLetterNum)
		{
			// Anchors the box to the top-left of its layout slot, so the preview positions it by
			// margin, not by stretching.
			this.VerticalAlignment = VerticalAlignment.Top;
			this.HorizontalAlignment = HorizontalAlignment.Left;
			this.VerticalContentAlignment = VerticalAlignment.Center;
			this.HorizontalContentAlignment = HorizontalAlignment.Left;

            // レイアウトのズレを解消
            this.SnapsToDevicePixels = true;
			// Kept for the CommandInformation property and handed to the command processer below.
			m_commandInformation = cmdinfo;
			
			//子コントロールか識別する
			if (cmdinfo.Parent != null)
			{
				// A non-null Parent in the command information marks this box as a child control,
				// as reported by IsSubControl. Otherwise the flag stays false.
				m_isSunControl = true;
			}

			//テキストボックス用コマンド実行者
			m_commandProcesser = new TitleEditCommandProcesser(cmdinfo, this);

            //編集可能かでスタイルを切り替える
            if (cmdinfo.ContorlInfo.IsEnable)
            {
                // An editable box gets the normal edit style, while a non-editable one gets the
                // add-mode style. FindResource throws if either key is missing from the resources
                // in scope.
                this.Style = (Style)FindResource("PlayListTitleEditTextBox_Style");
            } else
            {
                this.Style = (Style)FindResource("PlayListTitleEditTextBox_Style_AddMode");
            }

            // Enabled state follows the same IsEnable flag used to pick the style, so the look and
            // the behaviour agree.
            this.IsEnabled = m_commandInformation.ContorlInfo.IsEnable;
			// The tooltip text comes from TooltipGenerator by the resource ID held in
			// D_EDIT_TIP_9_1.
			this.ToolTip = TooltipGenerator.GetTooltipByID(D_EDIT_TIP_9_1);
		}

        /// <summary>
        /// コントロールのプロパティを追加してバインドする</summary> 
        /// <param name="controlProperty"></param> 
        public void AddControlProperty(IControlMBingdingProperty controlProperty)
		{
			//データバインド
			controlProperty.AttachMBinding();
			//コレクションに追加
			m_PropertysCollection.Add(controlProperty);
		}

        /// <summary>コントロールのプロパティをクリアする</summary>
		public void ClearControlPropertys()
		{
			// Every stored property is unbound before the list is emptied, so none stays bound to
			// its model after it is removed.
			foreach (IControlMBingdingProperty prop in m_PropertysCollection)
			{
				//データバインド解除
				prop.DetachMBinding();
			}
			// After this the collection is empty, and later adds start a fresh set of bindings.
			m_PropertysCollection.Clear();
		}

        /// <summary>
        /// コントロールの操作を追加する</summary> 
        /// <param name="controlOperation"></param>
        public void AddControlOperation(IControlOperation controlOperation)
		{
			//イベント登録
			controlOperation.AttachEvent();
			//コレクションに追加
			m_OperationsCollection.Add(controlOperation);
		}

        /// <summary>コントロールの操作をクリアする</summary>
        public void ClearControlOperations()
		{
			// Every stored operation detaches its event handlers before the list is emptied.
			foreach (IControlOperation opera in m_OperationsCollection)
			{
				//イベント解除
				opera.DetachEvent();
			}
			m_OperationsCollection.Clear();
		}


        /// <summary>
        /// コマンド情報</summary>
		public CommandInformation CommandInformation
		{
			get
			{
				return m_commandInformation;
			}
		}

        /// <summary>
        /// 子コントロールかどうか</summary>
		public bool IsSubControl
		{
			get
			{
				return m_isSunControl;
			}
		}
		
        /// <summary>
        /// コマンド実行者</summary>
		public CommandProcesser CommandProcesser
		{
			get
			{
				return m_commandProcesser;
			}
		}
	}
}
