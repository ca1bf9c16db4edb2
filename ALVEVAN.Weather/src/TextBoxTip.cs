/*
 * A TextBox whose IsTip dependency property is true while the mouse moves over it and false once
 * it leaves, so styles or triggers can react to hovering; it also takes on the application's
 * implicit TextBox style.
 */
namespace ALVEVAN.Weather
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class TextBoxTip : TextBox
    {
        public static readonly DependencyProperty IsTipProperty = DependencyProperty.Register("IsTip", typeof(bool), typeof(TextBoxTip));

        public TextBoxTip()
        {
            // An implicit style applies only to the exact type it is keyed on, so this subclass
            // looks up the TextBox style itself; FindResource throws if no such style exists.
            this.Style = (Style) Application.Current.FindResource(typeof(TextBox));
        }

        public bool IsTip
        {
            get
            {
                return (bool) this.GetValue(IsTipProperty);
            }
            set
            {
                this.SetValue(IsTipProperty, value);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            this.IsTip = false;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            this.IsTip = true;
            base.OnMouseMove(e);
        }
    }
}
