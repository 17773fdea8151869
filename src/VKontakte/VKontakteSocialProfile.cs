/*
 * Builds a social profile from a VK user field map by reading id, first_name, last_name and
 * photo_100 and turning each one into invariant-culture text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RalmeNex.Social;

namespace RalmeNex.VKontakte
{
    /// <summary>
    /// A VKontakte user, made from the SDK's user fields (id, first_name, last_name, photo_100).
    /// </summary>
    public class VKontakteSocialProfile : SocialProfile
    {
        public VKontakteSocialProfile(string id, string firstName, string lastName, string photoUrl)
            : base(id, firstName, lastName, photoUrl)
        {
        }

        public static VKontakteSocialProfile FromUser(IDictionary<string, object> user)
        {
            return new VKontakteSocialProfile(Field(user, "id"), Field(user, "first_name"), Field(user, "last_name"),
                Field(user, "photo_100"));
        }

        private static string Field(IDictionary<string, object> user, string name)
        {
            object value;
            // A missing key or a null value gives an empty string rather than null, and a numeric
            // id such as 12345 becomes "12345" whatever the device culture.
            return user.TryGetValue(name, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
        }
    }
}
