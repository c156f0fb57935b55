namespace PbControls
{
    /// <summary>The expand / close button on a video in the material list.</summary>
    public class StyleChangeButton : ChangeButtonBase
    {
        public StyleChangeButton()
        {
            Content = "+";
        }

        protected override void OnClick()
        {
            base.OnClick();
            Content = ChangeStatus == ChangeStatus.EXTEND ? "+" : "-";
        }
    }
}
