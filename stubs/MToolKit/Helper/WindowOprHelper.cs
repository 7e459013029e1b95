// Stand-in for the maker's MToolKit.Helper.WindowOprHelper: windows created, shown and closed by a registered name.
// Callers use it from worker tasks as well as from the UI thread: the window work runs on the application's dispatcher.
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

        /// <summary>Runs the work on the application's dispatcher when called from another thread.</summary>
        private static T Ui<T>(Func<T> work)
        {
            var dispatcher = Application.Current?.Dispatcher;
            return dispatcher == null || dispatcher.CheckAccess() ? work() : dispatcher.Invoke(work);
        }

        private static void Ui(Action work) { Ui(() => { work(); return 0; }); }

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

        public static void CreateWindow(string name) { Ui(() => Create(name)?.Show()); }

        /// <summary>Modal: returns when the window is closed.</summary>
        public static void CreateDialogWindow(string name) { Ui(() => Create(name)?.ShowDialog()); }

        public static void CreateWindowWithOwner(string name, Window owner)
        {
            Ui(() =>
            {
                var window = Create(name);
                if (window == null) return;
                window.Owner = owner;
                window.Show();
            });
        }

        /// <summary>Keeps a window that was made elsewhere, such as the start-up window, under the name.</summary>
        public static void AddLogin(string name, Window window) { Ui(() => Store(name, window)); }

        public static Window GetWindow(string name) => Ui(() => windows.TryGetValue(name, out var window) ? window : null);

        public static bool IsExist(string name) => Ui(() => windows.ContainsKey(name));

        public static void ShowWindow(string name)
        {
            Ui(() =>
            {
                var window = GetWindow(name);
                if (window == null) return;
                window.Show();
                window.Activate();
            });
        }

        public static void HideWindow(string name) { Ui(() => GetWindow(name)?.Hide()); }

        public static void CloseWindow(string name) { Ui(() => GetWindow(name)?.Close()); }

        /// <summary>Forgets the window without closing it, so the next create makes a new one.</summary>
        public static void RemoveWindowInstance(string name) { Ui(() => windows.Remove(name)); }

        public static void MoveWindow(string name)
        {
            Ui(() =>
            {
                try { GetWindow(name)?.DragMove(); }
                catch (InvalidOperationException) { }
            });
        }

        /// <summary>Fills the work area by size, not by WindowState, so callers can compare Width with it.</summary>
        public static void MaxWindow(string name)
        {
            Ui(() => Max(name));
        }

        private static void Max(string name)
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
            Ui(() => Normal(name));
        }

        private static void Normal(string name)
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
            Ui(() =>
            {
                var window = GetWindow(name);
                if (window != null) window.WindowState = WindowState.Minimized;
            });
        }
    }
}
