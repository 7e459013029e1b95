// Stand-in for the maker's MToolKit.Helper.WindowOprHelper: windows created, shown and closed by a registered name.
using System;
using System.Collections.Generic;
using System.Windows;

namespace MToolKit.Helper
{
    public static class WindowOprHelper
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static readonly Dictionary<string, Window> windows = new Dictionary<string, Window>();
        private static readonly Dictionary<string, Rect> normalBounds = new Dictionary<string, Rect>();

        /// <summary>Any element type may be registered; only windows are created.</summary>
        public static void Register<T>(string name) { types[name] = typeof(T); }

        private static Window Create(string name)
        {
            if (!types.TryGetValue(name, out var type) || !typeof(Window).IsAssignableFrom(type)) return null;
            var window = (Window)Activator.CreateInstance(type);
            Store(name, window);
            return window;
        }

        private static void Store(string name, Window window)
        {
            windows[name] = window;
            window.Closed += (s, e) => { if (windows.TryGetValue(name, out var stored) && stored == window) windows.Remove(name); };
        }

        public static void CreateWindow(string name) { Create(name)?.Show(); }

        /// <summary>Modal: returns when the window is closed.</summary>
        public static void CreateDialogWindow(string name) { Create(name)?.ShowDialog(); }

        public static void CreateWindowWithOwner(string name, Window owner)
        {
            var window = Create(name);
            if (window == null) return;
            window.Owner = owner;
            window.Show();
        }

        /// <summary>Keeps a window that was made elsewhere, such as the start-up window, under the name.</summary>
        public static void AddLogin(string name, Window window) { Store(name, window); }

        public static Window GetWindow(string name) => windows.TryGetValue(name, out var window) ? window : null;

        public static bool IsExist(string name) => windows.ContainsKey(name);

        public static void ShowWindow(string name)
        {
            var window = GetWindow(name);
            if (window == null) return;
            window.Show();
            window.Activate();
        }

        public static void HideWindow(string name) { GetWindow(name)?.Hide(); }

        public static void CloseWindow(string name) { GetWindow(name)?.Close(); }

        /// <summary>Forgets the window without closing it, so the next create makes a new one.</summary>
        public static void RemoveWindowInstance(string name) { windows.Remove(name); }

        public static void MoveWindow(string name)
        {
            try { GetWindow(name)?.DragMove(); }
            catch (InvalidOperationException) { }
        }

        /// <summary>Fills the work area by size, not by WindowState, so callers can compare Width with it.</summary>
        public static void MaxWindow(string name)
        {
            var window = GetWindow(name);
            if (window == null) return;
            normalBounds[name] = new Rect(window.Left, window.Top, window.Width, window.Height);
            var area = SystemParameters.WorkArea;
            window.Left = area.Left;
            window.Top = area.Top;
            window.Width = area.Width;
            window.Height = area.Height;
        }

        public static void NormalWindow(string name)
        {
            var window = GetWindow(name);
            if (window == null) return;
            window.WindowState = WindowState.Normal;
            if (!normalBounds.TryGetValue(name, out var bounds)) return;
            window.Left = bounds.Left;
            window.Top = bounds.Top;
            window.Width = bounds.Width;
            window.Height = bounds.Height;
        }

        public static void MinWindow(string name)
        {
            var window = GetWindow(name);
            if (window != null) window.WindowState = WindowState.Minimized;
        }
    }
}
