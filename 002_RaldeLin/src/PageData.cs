/*
 * Groups one page's view model, category and an ObservableCollection, whose add and remove events
 * update the bound view.
 */
using System.Collections.ObjectModel;

namespace RaldeLin
{
    public class PageData
    {
        //Label顯示用
        public MainDetailViewModel mainDetailViewModel { get; set; }
        //顯示主內容，目前是GridView
        public ObservableCollection<AppListData> data { get; set; }
        //分類代碼A or D
        public int category { get; set; }
    }
}
