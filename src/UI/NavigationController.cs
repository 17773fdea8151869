using System;
using System.Collections.Generic;

namespace RalmeNex.UI
{
    /// <summary>
    /// Stack of screens. A full-screen screen hides every screen below it when pushed; any other
    /// screen is a popup and leaves the screens below it shown. Leaving a screen shows again the
    /// hidden screens below it, down to the first full-screen one.
    /// The stack is changed before the screens' callbacks run, because callbacks push and leave
    /// screens themselves.
    /// </summary>
    public static class NavigationController
    {
        /// <summary>
        /// Screens (and their subclasses) that cover the whole display.
        /// </summary>
        private static readonly HashSet<string> fullScreenTypeNames = new HashSet<string>
        {
            "MainMenuViewController",
            "TakeShotViewController",
            "SelfieDetailsViewController",
            "GameViewController"
        };

        private static readonly List<UIViewController> screens = new List<UIViewController>();

        private static bool isBackButtonEnabled = true;

        /// <summary>
        /// When false, the device back button is ignored.
        /// </summary>
        public static bool IsBackButtonEnabled
        {
            get { return isBackButtonEnabled; }
            set { isBackButtonEnabled = value; }
        }

        /// <summary>
        /// The top screen, or null when the stack is empty.
        /// </summary>
        public static UIViewController CurrentScreen
        {
            get
            {
                RemoveDestroyed();
                return screens.Count > 0 ? screens[screens.Count - 1] : null;
            }
        }

        /// <summary>
        /// Puts the screen on top (moving it up when it is deeper in the stack) and shows it.
        /// </summary>
        public static void Push(UIViewController viewController)
        {
            RemoveDestroyed();

            int index = screens.IndexOf(viewController);
            if (index < 0 || index < screens.Count - 1)
            {
                if (index >= 0)
                {
                    screens.RemoveAt(index);
                }
                screens.Add(viewController);

                if (IsFullScreen(viewController))
                {
                    var covered = screens.ToArray();
                    for (int i = covered.Length - 1; i >= 0; i--)
                    {
                        if (covered[i] != viewController)
                        {
                            covered[i].HideView();
                        }
                    }
                }
            }

            viewController.ShowView();
        }

        /// <summary>
        /// Leaves every screen above backTo without showing anything again, then pushes the screen.
        /// When the pushed screen is among those above backTo, it stays shown.
        /// </summary>
        public static void Push(UIViewController viewController, UIViewController backTo)
        {
            RemoveDestroyed();

            int backToIndex = backTo != null ? screens.IndexOf(backTo) : -1;
            if (backToIndex >= 0)
            {
                int start = backToIndex + 1;
                var removed = screens.GetRange(start, screens.Count - start);
                screens.RemoveRange(start, removed.Count);
                for (int i = removed.Count - 1; i >= 0; i--)
                {
                    if (removed[i] != viewController)
                    {
                        removed[i].HideView();
                    }
                }
            }

            Push(viewController);
        }

        /// <summary>
        /// The device back button: the top screen decides what back means.
        /// </summary>
        public static void OnBackButton()
        {
            if (!IsBackButtonEnabled)
            {
                return;
            }

            var screen = CurrentScreen;
            if (screen != null)
            {
                screen.Back();
            }
        }

        /// <summary>
        /// Takes the screen out of the stack, hides it and shows again the screens it covered.
        /// </summary>
        internal static void Pop(UIViewController viewController)
        {
            screens.Remove(viewController);
            viewController.HideView();

            RemoveDestroyed();
            var remaining = screens.ToArray();
            for (int i = remaining.Length - 1; i >= 0; i--)
            {
                var screen = remaining[i];
                // A callback may have taken the screen out already.
                if (!screens.Contains(screen))
                {
                    continue;
                }

                screen.ShowView();
                if (IsFullScreen(screen))
                {
                    break;
                }
            }
        }

        private static bool IsFullScreen(UIViewController viewController)
        {
            for (Type type = viewController.GetType(); type != null && type != typeof(UIViewController); type = type.BaseType)
            {
                if (fullScreenTypeNames.Contains(type.Name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Screens destroyed with their scene are dropped from the stack.
        /// </summary>
        private static void RemoveDestroyed()
        {
            screens.RemoveAll(screen => screen == null);
        }
    }
}
