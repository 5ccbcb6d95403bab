using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Utilities.Localization
{
    /// <summary>
    /// Puts the sentence an element's LocalizationParameters names ("module/sub/text") into the
    /// element, in the current language: a window's title, a header, a text block's or text box's
    /// text, or else a content control's content. The sentences come from the first
    /// LocalizationResource among the resources of the element, its ancestors and the application.
    /// An element applied once follows later language changes.
    /// </summary>
    public static class LocalizationManager
    {
        private static readonly List<WeakReference<FrameworkElement>> Elements = new List<WeakReference<FrameworkElement>>();

        static LocalizationManager()
        {
            LocalizationResource.LanguageChanged += (s, e) =>
            {
                foreach (var reference in Elements.ToArray())
                {
                    FrameworkElement element;
                    if (reference.TryGetTarget(out element))
                        Apply(element);
                    else
                        Elements.Remove(reference);
                }
            };
        }

        /// <summary>
        /// False when the element names no sentence, or when no resource or no sentence in the
        /// current language is found; an element not yet loaded is tried again once it is.
        /// </summary>
        public static bool TryExecuteAction(FrameworkElement element)
        {
            if (!Elements.Any(r => { FrameworkElement e; return r.TryGetTarget(out e) && e == element; }))
                Elements.Add(new WeakReference<FrameworkElement>(element));

            if (Apply(element))
                return true;
            if (!element.IsLoaded)
            {
                RoutedEventHandler onLoaded = null;
                onLoaded = (s, e) => { element.Loaded -= onLoaded; Apply(element); };
                element.Loaded += onLoaded;
            }
            return false;
        }

        private static bool Apply(FrameworkElement element)
        {
            var path = LocalizationResource.GetLocalizationParameters(element) as string;
            if (string.IsNullOrEmpty(path))
                return false;
            var resource = FindResource(element);
            if (resource == null)
                return false;

            string text;
            if (!resource.GetSentences(path).TryGetValue(LocalizationResource.Language, out text))
                return false;

            if (element is Window)
                ((Window)element).Title = text;
            else if (element is HeaderedContentControl)
                ((HeaderedContentControl)element).Header = text;
            else if (element is HeaderedItemsControl)
                ((HeaderedItemsControl)element).Header = text;
            else if (element is TextBlock)
                ((TextBlock)element).Text = text;
            else if (element is TextBox)
                ((TextBox)element).Text = text;
            else if (element is ContentControl)
                ((ContentControl)element).Content = text;
            else
                return false;
            return true;
        }

        private static LocalizationResource FindResource(FrameworkElement element)
        {
            for (DependencyObject o = element; o != null; o = LogicalTreeHelper.GetParent(o) ?? (o is Visual ? VisualTreeHelper.GetParent(o) : null))
            {
                var fe = o as FrameworkElement;
                var found = fe == null ? null : fe.Resources.Values.OfType<LocalizationResource>().FirstOrDefault();
                if (found != null)
                    return found;
            }
            return Application.Current == null ? null : Application.Current.Resources.Values.OfType<LocalizationResource>().FirstOrDefault();
        }
    }
}
