/*
 * Hosts a chat room page and hands the page, grid, list view and editor to a TalkRoomViewModel
 * that handles appearing, disappearing and incoming messages. While visible, the page marks itself
 * as shown both in App and through the push service. Size-change handlers track the list view and
 * input bar heights to scroll to the bottom or to shrink the list area as the input bar grows.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalkRoomPage : TalkRoomBasePage
	{
        private double pageHeight = 0;
        private double inputBarHeight = 0;
        public double listViewHeight = 0;
        public TalkRoomPage(TalkRoomData talkRoomData)
		{
			InitializeComponent();

            pageName = "TalkRoomPage";

            this.BindingContext = new TalkRoomViewModel(this , grid , listView , editor , talkRoomData);
            // Resize mode shrinks the Android window when the soft keyboard opens, so the list
            // view resizes and its size handler scrolls to the bottom.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(
                Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(),
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.isTalkRoomShow = true;
            DependencyService.Get<IPush>().SetIsTalkRoomShow(true);
            ((TalkRoomViewModel)BindingContext).onAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            App.isTalkRoomShow = false;
            DependencyService.Get<IPush>().SetIsTalkRoomShow(false);
            ((TalkRoomViewModel)BindingContext).onDisappearing();
        }

        public void GetTalkMessage(TalkRoomData talkRoomData)
        {
            ((TalkRoomViewModel)BindingContext).GetTalkMessage(talkRoomData);
        }


        private void Page_SizeChanged(object sender, EventArgs e)
        {
            pageHeight = this.Height; // 页面高度
        }

        private void TalkRoomListView_SizeChanged(object sender, EventArgs e)
        {
            // The first event only sets the baseline height and still scrolls. A later event with
            // an unchanged height skips scrolling.
            if (listViewHeight.Equals(0))
            {
                listViewHeight = listView.Height; // listView 高度
            }
            else
            {
                // listView 高度不变，就是调转page
                if (listViewHeight.Equals(listView.Height))
                {
                    listView.IsFromMoveToBottom = false;
                    return;
                }
            }

            ((TalkRoomViewModel)BindingContext).MoveToBottom();
        }

        private void InputBar_SizeChanged(object sender, EventArgs e)
        {
            // The first event only records the baseline, so there is nothing to compare against
            // yet.
            if (inputBarHeight.Equals(0))
            {
                inputBarHeight = inputBar.Height; // inputbar 高度
                return;
            }

            // For example, if the input bar grows from 40 to 60, change is 20 and the stored list
            // height drops by 20. The next list resize then compares against the reduced height.
            double change = inputBar.Height - inputBarHeight; // 变化的高度

            listViewHeight -= change;

            if (Device.RuntimePlatform == "iOS")
            {
                // On iOS, grid row 1 shrinks by the same change, for example from 300 to 280.
                grid.RowDefinitions[1].Height = grid.RowDefinitions[1].Height.Value - change;
            }

            inputBarHeight = inputBar.Height;

        }
    }
}
