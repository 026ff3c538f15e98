using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RaldeLin
{
    //列表分組
    public class AppListData : ObservableCollection<GALRERIAAppData>
    {
        public string LeftTitle { get; set; }

        string _RightTitle;
        /// <summary>
        /// The count shown in the group header; it is reset after an app moves between groups, so
        /// it raises a change for the header to redraw.
        /// </summary>
        public string RightTitle
        {
            get
            {
                return _RightTitle;
            }
            set
            {
                _RightTitle = value;
                OnPropertyChanged(new PropertyChangedEventArgs("RightTitle"));
            }
        }
    }
}
