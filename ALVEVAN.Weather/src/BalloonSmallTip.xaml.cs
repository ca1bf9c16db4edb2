/*
 * A small balloon tooltip: a rounded pale rectangle with a pointer at its lower left and a
 * wrapping text block. Setting TipWord in code or through a binding raises OnPropertyChanged,
 * which copies the new text into that block.
 */
namespace ALVEVAN.Weather
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class BalloonSmallTip : UserControl
    {
        public static DependencyProperty TipWordProperty = DependencyProperty.Register("TipWord", typeof(string), typeof(BalloonSmallTip));

        public BalloonSmallTip()
        {
            InitializeComponent();
        }

        public string TipWord
        {
            get
            {
                return (string) this.GetValue(TipWordProperty);
            }
            set
            {
                this.SetValue(TipWordProperty, value);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            switch (e.Property.Name)
            {
                case "TipWord":
                    // The text is copied by hand and only on change, so the block stays empty
                    // until TipWord is first set to something other than its default null.
                    this.txtbTIP.Text = TipWord;
                    break;
            }
        }
    }
}
