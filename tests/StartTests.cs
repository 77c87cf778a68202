using System.Windows.Forms;
using Xunit;

namespace WelneLix.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheWindowOpensOnTheWizardsFirstPage()
        {
            using (MainWindow window = Ui.Open())
            {
                TabControl tabs = Ui.Get<TabControl>(window, "mainTabs");
                Assert.True(window.Visible);
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.True(Ui.Get<TextBox>(window, "pathTextBox").Visible);
                Assert.Equal(39, Ui.Get<ComboBox>(window, "outputKindComboBox").Items.Count);
            }
        }
    }
}
