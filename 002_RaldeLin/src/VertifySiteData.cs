/*
 * Describes the server sites a user can choose from and builds the list for a picker.
 * GetVertifySites picks the test or release set through App.isTest, appends a trailing entry with
 * only a label, and returns a new list on each call; GetVertifySiteNames then turns that list into
 * a parallel string array for display. A name chosen at index i therefore maps back to the entry
 * at the same index in the list that was passed in. Both sets hold the same nine sites in the same
 * order, so the labels do not show which set is active.
 */
using System.Collections.Generic;

namespace RaldeLin
{
    public class VertifySiteData
    {
        //SERVER URL抬頭
        //ex:"https://api.example/agency/api/proxy/mdev_";
        public string ServerSite { get; set; }
        /// <summary>
        /// Base URL for API calls to this site; the three internet entries use HTTPS, while the Fab
        /// entries use plain HTTP.
        /// </summary>
        public string ServerUrl { get; set; }
        /// <summary>
        /// Set only on the Fab entries; the internet entries and the trailing cancel entry leave it
        /// null, so code reading it for those entries gets null.
        /// </summary>
        public string ServerIP { get; set; }
        /// <summary>
        /// Download location for this site; in both sets each Fab entry has its own value, while
        /// the three internet entries share one.
        /// </summary>
        public string DownloadUrl { get; set; }
        /// <summary>
        /// Like ServerIP, this is present only on Fab entries, and each site's DownloadIP is the
        /// same in the test and release sets.
        /// </summary>
        public string DownloadIP { get; set; }
        public static List<VertifySiteData> GetVertifySites()
        {
            List<VertifySiteData> vertifySites;
            // App.isTest is read on every call, so changing it affects the next list built; the
            // release set is used whenever it is false.
            if (App.isTest)
            {
                vertifySites = getDebugVertifySites();
            }
            else
            {
                vertifySites = getReleaseVertifySites();
            }
            // The appended entry sets only ServerSite, to 取消 (Cancel), so it is always last: index
            // 9 in either set, since each holds nine sites before it, and its URL fields are null.
            VertifySiteData vertifySite = new VertifySiteData()
            {
                ServerSite = "取消"
            };
            // Adding to a list that the helper builds fresh keeps the cancel entry from piling up
            // across repeated calls.
            vertifySites.Add(vertifySite);
            return vertifySites;
        }

        /// <summary>
        /// Copies each ServerSite label into an array of the same length and order; a null list
        /// throws, and an empty list yields an empty array.
        /// </summary>
        public static string[] GetVertifySiteNames(List<VertifySiteData> vertifySites)
        {
            string[] vertifySiteNames = new string[vertifySites.Count];
            for (int i = 0; i < vertifySites.Count; i++)
            {
                vertifySiteNames[i] = vertifySites[i].ServerSite;
            }
            return vertifySiteNames;
        }

        /// <summary>
        /// Builds the test set in a fixed order; Taiwan Internet points at a test API, while NGB
        /// and FS Internet keep the same API URLs as the release set, and all three share the test
        /// download path.
        /// </summary>
        static List<VertifySiteData> getDebugVertifySites()
        {
            List<VertifySiteData> vertifySites = new List<VertifySiteData>();

            VertifySiteData vertifySiteTW = new VertifySiteData
            {
                ServerSite = "Taiwan Internet",
                ServerUrl = "https://api-test.example/agency/api/proxy/mdev_",
                DownloadUrl = "https://download-test.example/appstorage/testDL/",
            };
            vertifySites.Add(vertifySiteTW);

            VertifySiteData vertifySiteNGBInternet = new VertifySiteData
            {
                ServerSite = "NGB Internet",
                ServerUrl = "https://api-site2.example/agency/api/proxy/mdev_",
                DownloadUrl = "https://download-test.example/appstorage/testDL/",
            };
            vertifySites.Add(vertifySiteNGBInternet);

            VertifySiteData vertifySiteFSInternet = new VertifySiteData
            {
                ServerSite = "FS Internet",
                ServerUrl = "https://api-site3.example/agency/api/proxy/mdev_",
                DownloadUrl = "https://download-test.example/appstorage/testDL/",
            };
            vertifySites.Add(vertifySiteFSInternet);

            // All six Fab entries in this set share one ServerUrl and ServerIP, so only
            // DownloadUrl and DownloadIP tell the Fab sites apart here.
            VertifySiteData vertifySiteTN = new VertifySiteData
            {
                ServerSite = "Fab TN",
                ServerUrl = "http://api-fab-test.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.55.7.246",
                DownloadUrl = "http://dl-fab1.example/appstorage/testDL/",
                DownloadIP = "http://10.55.2.148",
            };
            vertifySites.Add(vertifySiteTN);

            VertifySiteData vertifySiteJanpan1 = new VertifySiteData
            {
                ServerSite = "Fab T1 T2",
                ServerUrl = "http://api-fab-test.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.55.7.246",
                DownloadUrl = "http://dl-fab2.example/appstorage/testDL/",
                DownloadIP = "http://10.56.179.239",
            };
            vertifySites.Add(vertifySiteJanpan1);

            VertifySiteData vertifySiteJanpan3 = new VertifySiteData
            {
                ServerSite = "Fab T3 T4",
                ServerUrl = "http://api-fab-test.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.55.7.246",
                DownloadUrl = "http://dl-fab3.example/appstorage/testDL/",
                DownloadIP = "http://10.59.149.32",
            };
            vertifySites.Add(vertifySiteJanpan3);

            VertifySiteData vertifySiteNGB = new VertifySiteData
            {
                ServerSite = "Fab NGB",
                ServerUrl = "http://api-fab-test.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.55.7.246",
                DownloadUrl = "http://dl-fab4.example/appstorage/testDL/",
                DownloadIP = "http://10.93.128.175",
            };
            vertifySites.Add(vertifySiteNGB);

            VertifySiteData vertifySiteFS = new VertifySiteData
            {
                ServerSite = "Fab FS",
                ServerUrl = "http://api-fab-test.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.55.7.246",
                DownloadUrl = "http://dl-fab5.example/appstorage/testDL/",
                DownloadIP = "http://10.189.127.139",
            };
            vertifySites.Add(vertifySiteFS);

            VertifySiteData vertifySiteNJ = new VertifySiteData
            {
                ServerSite = "Fab NJ",
                ServerUrl = "http://api-fab-test.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.55.7.246",
                DownloadUrl = "http://dl-fab6.example/appstorage/testDL/",
                DownloadIP = "http://10.94.193.43",
            };
            vertifySites.Add(vertifySiteNJ);

            // Returns a new list each time, which GetVertifySites then extends with the cancel
            // entry.
            return vertifySites;
        }

        /// <summary>
        /// Release set with the same labels and order as the test set, so an index chosen in either
        /// set names the same site.
        /// </summary>
        static List<VertifySiteData> getReleaseVertifySites()
        {
            List<VertifySiteData> vertifySites = new List<VertifySiteData>();

            VertifySiteData vertifySiteTW = new VertifySiteData
            {
                ServerSite = "Taiwan Internet",
                ServerUrl = "https://api.example/agency/api/proxy/mdev_",
                DownloadUrl = "https://download.example/appstorage/download/",
            };
            vertifySites.Add(vertifySiteTW);

            VertifySiteData vertifySiteNGBInternet = new VertifySiteData
            {
                ServerSite = "NGB Internet",
                ServerUrl = "https://api-site2.example/agency/api/proxy/mdev_",
                DownloadUrl = "https://download.example/appstorage/download/",
            };
            vertifySites.Add(vertifySiteNGBInternet);

            VertifySiteData vertifySiteFSInternet = new VertifySiteData
            {
                ServerSite = "FS Internet",
                ServerUrl = "https://api-site3.example/agency/api/proxy/mdev_",
                DownloadUrl = "https://download.example/appstorage/download/",
            };
            vertifySites.Add(vertifySiteFSInternet);

            // In this set each Fab entry has its own ServerUrl and ServerIP, unlike the shared
            // pair in the test set.
            VertifySiteData vertifySiteTN = new VertifySiteData
            {
                ServerSite = "Fab TN",
                ServerUrl = "http://api-fab1.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.55.8.85",
                DownloadUrl = "http://dl-fab1.example/appstorage/download/",
                DownloadIP = "http://10.55.2.148",
            };
            vertifySites.Add(vertifySiteTN);

            VertifySiteData vertifySiteJanpan1 = new VertifySiteData
            {
                ServerSite = "Fab T1 T2",
                ServerUrl = "http://api-fab2.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.56.172.74",
                DownloadUrl = "http://dl-fab2.example/appstorage/download/",
                DownloadIP = "http://10.56.179.239",
            };
            vertifySites.Add(vertifySiteJanpan1);

            VertifySiteData vertifySiteJanpan3 = new VertifySiteData
            {
                ServerSite = "Fab T3 T4",
                ServerUrl = "http://api-fab3.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.59.149.33",
                DownloadUrl = "http://dl-fab3.example/appstorage/download/",
                DownloadIP = "http://10.59.149.32",
            };
            vertifySites.Add(vertifySiteJanpan3);

            VertifySiteData vertifySiteNGB = new VertifySiteData
            {
                ServerSite = "Fab NGB",
                ServerUrl = "http://api-fab4.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.93.129.72",
                DownloadUrl = "http://dl-fab4.example/appstorage/download/",
                DownloadIP = "http://10.93.128.175",
            };
            vertifySites.Add(vertifySiteNGB);

            VertifySiteData vertifySiteFS = new VertifySiteData
            {
                ServerSite = "Fab FS",
                ServerUrl = "http://api-fab5.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.189.127.142",
                DownloadUrl = "http://dl-fab5.example/appstorage/download/",
                DownloadIP = "http://10.189.127.139",
            };
            vertifySites.Add(vertifySiteFS);

            VertifySiteData vertifySiteNJ = new VertifySiteData
            {
                ServerSite = "Fab NJ",
                ServerUrl = "http://api-fab6.example/WebApi/Agency/api/service/mdev_",
                ServerIP = "http://10.94.193.46",
                DownloadUrl = "http://dl-fab6.example/appstorage/download/",
                DownloadIP = "http://10.94.193.43",
            };
            vertifySites.Add(vertifySiteNJ);

            // The caller appends the cancel entry after this, so the returned list holds only the
            // nine real sites.
            return vertifySites;
        }
    }
}
