// Stand-in for the DevExpress button and utility types that Map2DView uses (DevExpress is
// commercial and no package registry serves it): a WinForms button, and a cell's text alignment
// applied to a DataGridView cell style.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// Valued as the middle-row DataGridViewContentAlignment members, so the two convert by a cast.
    /// </summary>
    public enum HorzAlignment
    {
        Default = 0,
        Near = 16,
        Center = 32,
        Far = 64,
    }

    public class AppearanceObject
    {
        public AppearanceObject(DataGridViewCellStyle style)
        {
            TextOptions = new TextOptions(style);
        }

        public TextOptions TextOptions { get; private set; }
    }

    public class TextOptions
    {
        private readonly DataGridViewCellStyle _style;

        public TextOptions(DataGridViewCellStyle style)
        {
            _style = style;
        }

        public HorzAlignment HAlignment
        {
            get { return (HorzAlignment)_style.Alignment; }
            set { _style.Alignment = (DataGridViewContentAlignment)value; }
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Stand-in for DevExpress' button: a WinForms button.
    /// </summary>
    public class SimpleButton : Button
    {
    }
}
