/*
 * A dialog that adds or edits the message of one ticker item; the caller reads the TickerItem
 * field after the dialog closes. An Id of 0 puts it in add mode, which builds a fresh item. Any
 * other Id puts it in edit mode, which keeps the caller's own object and fills the text box from
 * it. Save writes the text only after validation passes; Cancel closes without writing anything.
 */
namespace CorporateScreenSaver.Configuration
{
    #region Using Directives
    using System;
    using System.Windows;

    using static CorporateScreenSaver.Data.Xml;
    #endregion

    /// <summary>
    /// Interaction logic for TickerItemDialog.xaml
    /// </summary>
    public partial class TickerItemDialog : IDisposable
    {
        public TickerItem TickerItem;

        public TickerItemDialog(TickerItem tickerItem)
        {
            InitializeComponent();
            if (tickerItem.Id == 0)
            {
                Title = "Add New Ticker Item";
                TxtHeader.Text = "New Ticker Item";
                // The Id copied here is always 0, so the new item stays marked as unsaved for the
                // caller.
                TickerItem = new TickerItem
                                 {
                                     Id = tickerItem.Id
                                 };
            }
            else
            {
                Title = "Edit Ticker Item";
                TxtHeader.Text = "Edit Ticker Item";
                // In edit mode Save changes the caller's object directly, not a copy.
                TickerItem = tickerItem;
                PopulateForm();
            }

            TxtText.Focus();
        }

        private void PopulateForm()
        {
            TxtText.Text = TickerItem.Message;
        }

        #region Dispose
        public void Dispose()
        {
        }
        #endregion

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Blank or whitespace-only text keeps the dialog open.
            if (ValidateForm() == false) return;

            TickerItem.Message = TxtText.Text;

            Close();
        }

        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(TxtText.Text))
            {
                MessageBox.Show("You must specify a message");
                return false;
            }
            return true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
