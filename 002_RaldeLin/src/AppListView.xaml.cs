/*
 * Code-behind for a Xamarin.Forms list of apps that hands launch clicks, download clicks and row
 * taps to an AppListViewModel kept in BindingContext. SetData must run before any handler fires,
 * because each handler casts BindingContext to that view model.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace RaldeLin
{
    public partial class AppListView : ContentView
    {
        public AppListView()
        {
            InitializeComponent();
        }

        public void SetData(MainDetailViewModel mainDetailViewModel , ObservableCollection<AppListData> appListDatas)
        {
            // The first call builds the view model; later calls only swap in the new list, keeping
            // the first MainDetailViewModel.
            if (BindingContext == null)
            {
                BindingContext = new AppListViewModel(mainDetailViewModel , appListDatas);
            }
            else
            {
                ((AppListViewModel)BindingContext).SetAppListDatas(appListDatas);
            }
        }
        void Launch_Clicked(object sender, EventArgs e)
        {
            AppListViewModel viewModel = (AppListViewModel)BindingContext;
            Grid grid = (Grid)sender;
            // Each row's Grid carries its item as BindingContext, so the cast requires a
            // GALRERIAAppData item.
            viewModel.ClickLaunch((GALRERIAAppData)grid.BindingContext);
        }


        void Download_Clicked(object sender, EventArgs e)
        {
            AppListViewModel viewModel = (AppListViewModel)BindingContext;
            Grid grid = (Grid)sender;
            viewModel.ClickDownload((GALRERIAAppData)grid.BindingContext);
        }
    
        void ItemTapped(Object sender,ItemTappedEventArgs e) 
        {
            AppListViewModel viewModel = (AppListViewModel)BindingContext;
            viewModel.ItemTapped((GALRERIAAppData)e.Item);
            ListView listView = (ListView)sender;
            listView.SelectedItem = null;//不显示选中气泡
        }
    }
}
