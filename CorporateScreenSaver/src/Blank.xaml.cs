/*
 * Code-behind for the Blank XAML element; it only loads its markup.
 */
namespace CorporateScreenSaver
{
    public partial class Blank
    {
        public Blank()
        {
            InitializeComponent();
        }
    }
}
