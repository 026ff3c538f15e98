/*
 * Renders one tab of a tab bar. SetIndexAndCategory maps a category code to a grey icon and a
 * localized label, or, for sentinel codes near int.MinValue and int.MaxValue, to a previous or
 * next arrow with the label hidden. SetTabSelected is given the selected index and swaps the icon
 * file name between its "_grey" and "_blue" variants, recoloring the label to match. A tap hands
 * this tab's index to the delegate registered through setTabTappedDelegate. The parameterless
 * constructor sets no icon, text or index of its own, so SetIndexAndCategory must be called before
 * the tab is used.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RaldeLin.Resources;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabView : ContentView
    {
        private int index;
        private int category;
        /// <summary>
        /// Holds the current icon file name only for category tabs. It stays null for arrow and
        /// unknown categories, which is what makes SetTabSelected ignore them.
        /// </summary>
        private string imageSource = null;
        private bool isSelected = false;

        /// <summary>
        /// Only one callback is held, and registering a new one replaces the previous one.
        /// </summary>
        private TabTappedDelegate tabTappedDelegate = null;

        public delegate void TabTappedDelegate(int index);

        public TabView()
        {
            InitializeComponent();
        }

        public TabView(int index, int category)
        {
            InitializeComponent();

            SetIndexAndCategory(index, category);
        }

        private void Tab_Tapped(object sender, EventArgs e)
        {
            // With no delegate registered, a tap is ignored.
            if (tabTappedDelegate != null)
            {
                tabTappedDelegate(index);
            }
        }

        public void SetIndexAndCategory(int index, int category)
        {
            // State is reset first because the view may be reassigned. An earlier arrow setup
            // hides the label and shifts the icon down, and that would otherwise carry over to a
            // category tab.
            this.isSelected = false;
            this.imageSource = null;
            this.lblTab.IsVisible = true;
            this.iTab.Margin = new Thickness(0, 0, 0, 0);

            this.index = index;
            this.category = category;

            // The App.Category_* values must differ from each other and from -1 and the sentinel
            // values, or the switch will not compile.
            switch (category)
            {
                case -1:
                    imageSource = "icon_user_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.user;
                    break;

                case App.Category_Other:
                    imageSource = "icon_other_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.other;
                    break;

                case App.Category_Supply:
                    imageSource = "icon_supply_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.supply;
                    break;

                case App.Category_PMRD:
                    imageSource = "icon_pmrd_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.pmrd;
                    break;

                case App.Category_QM:
                    imageSource = "icon_qm_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.qm;
                    break;

                case App.Category_GPMC:
                    imageSource = "icon_gpmc_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.gpmc;
                    break;

                case App.Category_BMIE:
                    imageSource = "icon_bmie_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.bmie;
                    break;

                case App.Category_EHS:
                    imageSource = "icon_ehs_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.ehs;
                    break;

                case App.Category_HRGA:
                    imageSource = "icon_hrga_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.hrga;
                    break;

                case App.Category_MIS:
                    imageSource = "icon_mis_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.mis;
                    break;

                case App.Category_CIM:
                    imageSource = "icon_cim_grey.png";
                    iTab.Source = imageSource;
                    lblTab.Text = AppResources.cim;
                    break;

                // The three values at the int.MinValue end and the two at the int.MaxValue end all
                // draw an arrow with an 8-unit top margin and no label. imageSource stays null
                // here, so these tabs never show as selected.
                case int.MinValue:
                    this.lblTab.IsVisible = false;
                    iTab.Source = "icon_previous.png";
                    this.iTab.Margin = new Thickness(0, 8, 0, 0);
                    break;

                case int.MinValue + 1:
                    this.lblTab.IsVisible = false;
                    iTab.Source = "icon_previous.png";
                    this.iTab.Margin = new Thickness(0, 8, 0, 0);
                    break;

                case int.MinValue + 2:
                    this.lblTab.IsVisible = false;
                    iTab.Source = "icon_previous.png";
                    this.iTab.Margin = new Thickness(0, 8, 0, 0);
                    break;

                case int.MaxValue:
                    this.lblTab.IsVisible = false;
                    iTab.Source = "icon_next.png";
                    this.iTab.Margin = new Thickness(0, 8, 0, 0);
                    break;

                case int.MaxValue - 1:
                    this.lblTab.IsVisible = false;
                    iTab.Source = "icon_next.png";
                    this.iTab.Margin = new Thickness(0, 8, 0, 0);
                    break;

                // For an unknown category, the icon and label text keep whatever they held before
                // this call. Because imageSource is now null, selection changes will not touch
                // this tab.
                default:
                    break;
            }

            // Every tab starts in the unselected grey, including those whose label is hidden.
            lblTab.TextColor = Color.FromHex("#999999");
        }

        /// <summary>
        /// For arrow or unknown tabs, this returns the hidden label's earlier text.
        /// </summary>
        public string GetTabName()
        {
            return lblTab.Text;
        }

        public void SetTabSelected(int index)
        {
            // Skips tabs that have no category icon, which are the arrow and unknown tabs.
            if (string.IsNullOrEmpty(imageSource)) { return; }

            if (this.index == index)
            {
                isSelected = true;
                // For example, "icon_qm_grey.png" becomes "icon_qm_blue.png". A name that is
                // already blue is unchanged, so repeated calls are harmless.
                imageSource = imageSource.Replace("_grey", "_blue");
                iTab.Source = imageSource;
                lblTab.TextColor = Color.FromHex("#0081C6");
            }
            else
            {
                isSelected = false;
                // This reverses the swap, so a tab that was selected earlier returns to grey once
                // another index is chosen.
                imageSource = imageSource.Replace("_blue", "_grey");
                iTab.Source = imageSource;
                lblTab.TextColor = Color.FromHex("#999999");
            }
        }

        /// <summary>
        /// This is set true only by SetTabSelected and is cleared by SetTabSelected or
        /// SetIndexAndCategory.
        /// </summary>
        public bool GetTabIsSelected()
        {
            return isSelected;
        }

        public int GetCategory()
        {
            return category;
        }

        /// <summary>
        /// Passing null stops taps from being forwarded.
        /// </summary>
        public void setTabTappedDelegate(TabTappedDelegate tabTappedDelegate)
        {
            this.tabTappedDelegate = tabTappedDelegate;
        }
    }
}
