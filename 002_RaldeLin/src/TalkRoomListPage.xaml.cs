/*
 * Hands the talk room list's work to a TalkRoomListViewModel kept as BindingContext, telling it
 * when the page appears and which TalkRoomData row was tapped.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalkRoomListPage : BasePage
    {
        public TalkRoomListPage()
        {
            InitializeComponent();
            pageName = "TalkRoomListPage";
            // XAML binds TalkRoomDatas, IsNoTalkRoomVisible and NoTalkRoom to this view model.
            BindingContext = new TalkRoomListViewModel(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((TalkRoomListViewModel)BindingContext).onAppearing();
        }

        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((TalkRoomListViewModel)BindingContext).ItemTapped((TalkRoomData)e.Item);
            // Clearing the selection removes the row's highlight once the tap has been passed on.
            listView.SelectedItem = null;
        }
    }
}
