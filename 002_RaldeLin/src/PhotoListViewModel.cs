/*
 * Drives a full-screen photo carousel for one gallery app. It turns the given image paths into
 * carousel items, shows up to three page-indicator dots with the current one dark, and lets the
 * user add or remove the app as a favourite from the header. Favourite state lives only in the
 * FavoriteImage icon name. Each toggle updates storage through the IRaldeLin platform service and
 * broadcasts "ChangeFavorite" from the page, so subscribers can reload. The page is registered
 * with SetPage in the constructor, because the back and favourite actions resolve it through
 * GetPage.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace RaldeLin
{
    public class PhotoListViewModel : BaseViewModel
    {
        public PhotoListViewModel(PhotoListPage photoListPage, GALRERIAAppData galreriaAppData, List<string> paths, string favoriteImage, int index)
        {
            // Dot 1 has no visibility flag here. With three paths dots 2 and 3 are shown, with two
            // only dot 2, and any other count (one, or more than three) leaves both hidden.
            if (paths.Count == 3)
            {
                IsPoint2Visible = true;
                IsPoint3Visible = true;
            } else if (paths.Count == 2)
            {
                IsPoint2Visible = true;
            }

            // Each path is wrapped in a GALRERIAAppData because the carousel binds to icon_path.
            _PhotoPaths = new List<GALRERIAAppData>();
            foreach (string path in paths)
            {
                GALRERIAAppData newGALRERIAAppData = new GALRERIAAppData();
                newGALRERIAAppData.icon_path = path;
                _PhotoPaths.Add(newGALRERIAAppData);
            }
            // The backing field is filled directly, so the change for PhotoPaths is raised once by
            // hand after the list is complete rather than through the setter.
            OnPropertyChanged("PhotoPaths");
            // index is the start page of the carousel, and the matching dot is darkened below; an
            // index above 2 leaves every dot bright.
            PagePosition = index;

            if (index == 0)
            {
                Point1 = "icon_dark_point.png";
            } else if (index == 1)
            {
                Point2 = "icon_dark_point.png";
            } else  if (index == 2)
            {
                Point3 = "icon_dark_point.png";
            }
            SetPage(photoListPage);
            // The alias app_other_name wins when it is present; otherwise app_name is used.
            Title = string.IsNullOrEmpty(galreriaAppData.app_other_name) ? galreriaAppData.app_name : galreriaAppData.app_other_name;
            FavoriteImage = favoriteImage;
            // Kept for the favourite actions, which copy its ids, names and paths.
            this.galreriaAppData = galreriaAppData;
        }

        string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        string _FavoriteImage;
        public string FavoriteImage
        {
            get
            {
                return _FavoriteImage;
            }
            set
            {
                _FavoriteImage = value;
                OnPropertyChanged("FavoriteImage");
            }
        }

        private List<GALRERIAAppData> _PhotoPaths;
        public List<GALRERIAAppData> PhotoPaths
        {
            get
            {
                return _PhotoPaths;
            }
            set
            {
                _PhotoPaths = value;
                OnPropertyChanged("PhotoPaths");
            }
        }

        private int _PagePosition;
        public int PagePosition
        {
            get
            {
                return _PagePosition;
            }
            set
            {
                _PagePosition = value;
                OnPropertyChanged("PagePosition");
            }
        }

        /// <summary>
        /// All dots start bright; only the one for the current page is switched to the dark image.
        /// </summary>
        private string _Point1 = "icon_bright_point.png";
        public string Point1
        {
            get
            {
                return _Point1;
            }
            set
            {
                _Point1 = value;
                OnPropertyChanged("Point1");
            }
        }

        private string _Point2 = "icon_bright_point.png";
        public string Point2
        {
            get
            {
                return _Point2;
            }
            set
            {
                _Point2 = value;
                OnPropertyChanged("Point2");
            }
        }

        private bool _IsPoint2Visible;
        public bool IsPoint2Visible
        {
            get
            {
                return _IsPoint2Visible;
            }
            set
            {
                _IsPoint2Visible = value;
                OnPropertyChanged("IsPoint2Visible");
            }
        }

        private string _Point3 = "icon_bright_point.png";
        public string Point3
        {
            get
            {
                return _Point3;
            }
            set
            {
                _Point3 = value;
                OnPropertyChanged("Point3");
            }
        }

        private bool _IsPoint3Visible;
        public bool IsPoint3Visible
        {
            get
            {
                return _IsPoint3Visible;
            }
            set
            {
                _IsPoint3Visible = value;
                OnPropertyChanged("IsPoint3Visible");
            }
        }

        GALRERIAAppData galreriaAppData;

        private void showFavorite()
        {
            FavoriteImage = "icon_statusbar_favorite_red.png";
        }

        private void showNotFavorite()
        {
            FavoriteImage = "icon_statusbar_favorite.png";
        }

        /// <summary>
        /// Runs when the icon is the red one. The favourite is removed by app_id and app_name, the
        /// icon switches to the plain image, and "ChangeFavorite" is sent from this page.
        /// </summary>
        private void clickFavorite()
        {
            DependencyService.Get<IRaldeLin>().RemoveFavoriteData(galreriaAppData.app_id, galreriaAppData.app_name);
            showNotFavorite();
            MessagingCenter.Send(GetPage(), "ChangeFavorite");
        }

        /// <summary>
        /// Copies the gallery entry into a new FavoriteData. The saved icon_path is
        /// GetDownloadUrl() followed by the gallery's icon_path, while the gallery entry keeps its
        /// own value unchanged.
        /// </summary>
        private void clickNotFavorite()
        {
            FavoriteData favoriteData = new FavoriteData();
            favoriteData.app_id = galreriaAppData.app_id;
            favoriteData.app_name = galreriaAppData.app_name;
            favoriteData.app_other_name = galreriaAppData.app_other_name;
            favoriteData.category = galreriaAppData.category;
            favoriteData.icon_path = RaldeLinUtility.GetDownloadUrl() + galreriaAppData.icon_path;
            favoriteData.package_name = galreriaAppData.package_name;
            favoriteData.redirect_uri = galreriaAppData.redirect_uri;
            DependencyService.Get<IRaldeLin>().AddFavoriteData(favoriteData);
            showFavorite();
            MessagingCenter.Send(GetPage(), "ChangeFavorite");
        }

        /// <summary>
        /// Resets all three dots to bright and then darkens the one matching PagePosition. Exactly
        /// one dot is dark for positions 0 to 2, and none for any other position.
        /// </summary>
        private void changeSelected()
        {
            Point1 = "icon_bright_point.png";
            Point2 = "icon_bright_point.png";
            Point3 = "icon_bright_point.png";

            if (PagePosition == 0)
            {
                Point1 = "icon_dark_point.png";
            } else if (PagePosition == 1)
            {
                Point2 = "icon_dark_point.png";
            } else if (PagePosition == 2)
            {
                Point3 = "icon_dark_point.png";
            }
        }

        /// <summary>
        /// Each read builds a new Command; the back action pops the current page off the navigation
        /// stack.
        /// </summary>
        public ICommand LeftCommand
        {
            get
            {
                return new Command(clickBack);
            }
        }

        private async void clickBack()
        {
            await GetPage().Navigation.PopAsync();
        }

        public ICommand RightCommand
        {
            get
            {
                return new Command(clickFavoriteButton);
            }
        }

        /// <summary>
        /// The current icon name is the only favourite state, so both image names must match the
        /// ones set in showFavorite and showNotFavorite. No icon (the detail page of an app not
        /// installed passes none) reads as not a favourite.
        /// </summary>
        private void clickFavoriteButton()
        {
            if ("icon_statusbar_favorite_red.png".Equals(FavoriteImage))
            {
                clickFavorite();
            } else
            {
                clickNotFavorite();
            }
        }

        /// <summary>
        /// PagePosition must already hold the new page when this command runs, since changeSelected
        /// reads it rather than a command parameter.
        /// </summary>
        public ICommand PositionSelectedCommand
        {
            get
            {
                return new Command(positionSelected);
            }
        }

        private void positionSelected()
        {
            changeSelected();
        }
    }
}
