/*
 * Helpers for Facebook Graph data. One builds a FacebookSocialProfile from a parsed user
 * dictionary, with each missing field defaulting to an empty string. The other builds a relative
 * picture request path with optional width, height and type parameters.
 */
using System.Collections.Generic;

namespace RalmeNex.Social
{
    public class FBUtils
    {
        #region FacebookSocialProfileDict

        /// <summary>
        /// Returns null for a null dictionary. Values that are present are cast straight to string,
        /// so a non-string id or name throws. The photo url is read from picture, then data, then
        /// url. Each nested level is read with as and used without a null check, so each one must
        /// be a Dictionary&lt;string, object&gt;.
        /// </summary>
        public static FacebookSocialProfile FacebookSocialProfileDict(IDictionary<string, object> dict)
        {
            if (dict == null) return null;

            string fbID = string.Empty;
            string fbFirstName = string.Empty;
            string fbLastName = string.Empty;
            string fbPhotoURL = string.Empty;

            if (dict.ContainsKey("id")) fbID = (string)dict["id"];
            if (dict.ContainsKey("first_name")) fbFirstName = (string)dict["first_name"];
            if (dict.ContainsKey("last_name")) fbLastName = (string)dict["last_name"];
            if (dict.ContainsKey("picture"))
            {
                Dictionary<string, object> pictureData = dict["picture"] as Dictionary<string, object>;
                if (pictureData.ContainsKey("data"))
                {
                    Dictionary<string, object> data = pictureData["data"] as Dictionary<string, object>;
                    if (data.ContainsKey("url"))
                    {
                        fbPhotoURL = data["url"] as string;
                    }
                }
            }

            return new FacebookSocialProfile(fbID, fbFirstName, fbLastName, fbPhotoURL);
        }
        #endregion

        #region GetPictureURL

        /// <summary>
        /// Example: id 42, width 100, no height and no type gives
        /// /42/picture?g&amp;width=100&amp;redirect=false. Because redirect=false is always
        /// appended, the query is never empty and the ?g prefix is always added.
        /// </summary>
        public static string GetPictureURL(string facebookID, int? width = null, int? height = null,string type = null)
        {
            var url = string.Format("/{0}/picture", facebookID);

            var query = width != null ? "&width=" + width.ToString() : string.Empty;
            query += height != null ? "&height=" + height.ToString() : string.Empty;
            query += type != null ? "&type=" + type : string.Empty;
            query += "&redirect=false";

            if (query != string.Empty) url += ("?g" + query);

            return url;
        }
        #endregion
    }
}
