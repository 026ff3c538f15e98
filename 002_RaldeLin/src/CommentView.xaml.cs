using RaldeLin.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RaldeLin
{
    public partial class CommentView : ContentView
    {
        /// <summary>
        /// Delegate definition
        /// </summary>
        public delegate void OnReplyCountTappedDelegate();

        private OnReplyCountTappedDelegate onReplyCountTappedDelegate;

        public static readonly BindableProperty CommentDataProperty = BindableProperty.Create("CommentData", typeof(CommentData), typeof(CommentView), default(CommentData), BindingMode.OneWay,
             propertyChanged: OnCommentDataPropertyChanged);

        public static void OnCommentDataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (CommentView)bindable;

            control.SetComment((CommentData)newValue);
        }

        public CommentData CommentData
        {
            get
            {
                return (CommentData)GetValue(CommentDataProperty);
            }
            set
            {
                SetValue(CommentDataProperty, value);
            }
        }

        public CommentView()
        {
            InitializeComponent();
        }

        public void SetComment(CommentData commentData)
        {
            SetComment(commentData, null);
        }

        public void SetComment(CommentData commentData, OnReplyCountTappedDelegate onReplyCountTappedDelegate)
        {
            if (commentData == null)
            {
                return;
            }
            if (commentData.isRight)
            {
                this.gRight.IsVisible = true;
                this.lblRightName.Text = commentData.user_name;
                this.lblRightComment.Text = commentData.content;
                this.lblRightTime.Text = commentData.create_time;
            }
            else
            {
                this.gLeft.IsVisible = true;
                this.lblLeftName.Text = commentData.user_name;
                this.lblLeftComment.Text = commentData.content;
                this.lblLeftTime.Text = commentData.create_time;
                if (onReplyCountTappedDelegate != null)
                {
                    this.lblLeftReplyCount.IsVisible = true;
                    this.lblLeftReplyCount.Text = string.Format(AppResources.reply, commentData.reply_count);
                    this.onReplyCountTappedDelegate = onReplyCountTappedDelegate;
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += ReplyCount_Tapped;
                    this.lblLeftReplyCount.GestureRecognizers.Add(tapGestureRecognizer);
                }
            }
        }

        void ReplyCount_Tapped(object sender, EventArgs e)
        {
            if (onReplyCountTappedDelegate != null)
            {
                onReplyCountTappedDelegate();
            }
        }
    }
}
