/*
 * An empty class with only a parameterless constructor.
 */
using Firebase.Database;
using UnityEngine;
using Firebase.Auth;

namespace RalmeNex.FirebaseCloud
{
    public class Utils {

        public Utils() {
        }
    }
}
