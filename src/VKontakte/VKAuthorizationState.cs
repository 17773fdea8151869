/*
 * Authorization states for the VKontakte integration, numbered upward from zero, which stands for
 * unknown.
 */
using UnityEngine;
 
 namespace RalmeNex.VKontakte {
     
     public enum VKAuthorizationState
     {
        VKAuthorizationUnknown = 0,
        VKAuthorizationInitialized,
        VKAuthorizationPending,
        VKAuthorizationExternal,
        VKAuthorizationSafariInApp,
        VKAuthorizationWebview,
        VKAuthorizationAuthorized,
        VKAuthorizationError,
     }
 }
