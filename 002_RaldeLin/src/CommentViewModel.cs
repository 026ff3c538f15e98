/*
 * Shows the comment thread of one app and posts new feedback. Loading flattens each top-level
 * comment and its replies into one list, with isRight false for comments and true for replies. A
 * posted comment is appended locally using the create_time from the reply, instead of reloading
 * the list. Title, set from appName, is the name sent when fetching replies, while initAppName is
 * the name sent when posting.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace RaldeLin
{
    public class CommentViewModel : BaseViewModel
    {
        string _Title;
        string _Comment;
        /// <summary>
        /// Created once and only appended to, by getReplys and sendReply.
        /// </summary>
        ObservableCollection<CommentData> _CommentDatas = new ObservableCollection<CommentData>();

        string appId;
        string initAppName;

        public string Title
        {
            get => _Title;
            set 
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ObservableCollection<CommentData> CommentDatas
        {
            get => _CommentDatas;
            set => _CommentDatas = value;
        }

        public string CommentPlaceholder
        {
            get => RaldeLin.Resources.AppResources.please_enter_feedback;
        }

        public string Comment
        {
            get => _Comment;
            set 
            {
                _Comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }

        /// <summary>
        /// The page is set before getReplys starts: its error dialog needs the page, and without
        /// network GetReplys completes synchronously.
        /// </summary>
        public CommentViewModel(CommentPage commentPage, string appId, string initAppName, string appName)
        {
            Title = appName;
            this.appId = appId;
            this.initAppName = initAppName;

            SetPage(commentPage);
            getReplys();

            SetTitle(appName);
        }

        /// <summary>
        /// Code 0 means success. For example, a comment with two replies adds three rows in order:
        /// the comment, then its two replies, so each thread stays together. Each comment's replys
        /// list must not be null. On failure, the server message is shown under the title "Error".
        /// </summary>
        private async void getReplys()
        {
            ShowLoadingView();
            ReplyListData replyListData = await AppStoreAPI.GetReplys(appId, Title);
            HideLoadingView();

            if (replyListData.code == 0)
            {
                foreach (CommentData commentData in replyListData.data)
                {
                    commentData.isRight = false;
                    CommentDatas.Add(commentData);
                    foreach (CommentData reply in commentData.replys)
                    {
                        reply.isRight = true;
                        CommentDatas.Add(reply);
                    }
                }

                OnPropertyChanged("CommentDatas");
            }
            else
            {
                ShowMessageBox("Error", replyListData.message);
            }
        }

        /// <summary>
        /// The new row copies the current Comment text, so Comment must keep its value until this
        /// call ends; clickSend awaits it before clearing. The user name is built as name(empno)
        /// from the stored CommonData.
        /// </summary>
        private async Task sendReply()
        {
            ShowLoadingView();
            SendReplyResponseData sendReplyResponseData = await AppStoreAPI.SendReply(appId, initAppName, Comment);
            HideLoadingView();

            if (sendReplyResponseData.code == 0)
            {
                CommonData commonData = RaldeLinUtility.GetCommonData();
                CommentData commentData = new CommentData();
                commentData.user_name = commonData.name + "(" + commonData.empno + ")";
                commentData.content = Comment;
                commentData.create_time = sendReplyResponseData.data.create_time;
                commentData.isRight = false;
                CommentDatas.Add(commentData);
                OnPropertyChanged("CommentDatas");
            }
            else
            {
                ShowMessageBox("Error", sendReplyResponseData.message);
            }
        }

        public ICommand LeftCommand => new Command(clickBack);
        private async void clickBack()
        {
            // This pops the navigation stack directly instead of going through BackPage.
            await GetPage().Navigation.PopAsync();
        }

        public ICommand SendCommand => new Command(clickSend);
        /// <summary>
        /// Null or empty text sends nothing. The box is cleared either way, including after a
        /// failed send.
        /// </summary>
        private async void clickSend()
        {

            if (!string.IsNullOrEmpty(Comment))
            {
                await sendReply();
            }
            Comment = "";
        }
    }
}
