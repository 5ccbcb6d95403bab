/*
 * Loads one XML document per language for a resource URI into a static cache shared by all
 * instances, and looks up translated text in those documents. Setting Source runs Initialize,
 * which derives each language's URI by replacing a trailing ".no.hlx" suffix. It prefers a file in
 * a debugLocalization folder beside the main window's assembly over the packaged resource.
 * GetSentences turns a slash-separated key into an XPath and gathers the matching text from each
 * loaded language. Changing Language raises LanguageChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Utilities.Localization
{
  public class LocalizationResource
  {
    #region Fields

    /// <summary>
    /// Keyed by each language document's absolute URI; entries are only ever added, never removed.
    /// </summary>
    private static readonly Dictionary<string, XDocument> Resources;

    private static string _language;

    private Uri _source;

    #endregion

    #region Properties

    public static string Language
    {
      get { return _language; }
      set
      {
        // Only an actual change raises LanguageChanged, so assigning the current value again
        // notifies nobody.
        if (_language != value)
        {
          _language = value;
          OnLanguageChanged();
        }
      }
    }

    public static string[] Languages { get; set; }

    public Uri Source
    {
      get { return _source; }
      set
      {
        _source = value;
        Initialize();
      }
    }

    #endregion

    #region Local Events

    internal static event EventHandler LanguageChanged;

    static LocalizationResource()
    {
      Resources = new Dictionary<string, XDocument>();
      _language = "en";

      LocalizationParametersProperty = DependencyProperty.RegisterAttached("LocalizationParameters", typeof( object ), typeof( LocalizationResource ), new PropertyMetadata(null, PropertyChangedCallback));
      Languages = new [] { "no", "en", "pl" };
    }

    #endregion


    #region Methods

    private static void OnLanguageChanged()
    {
      if (LanguageChanged == null)
        return;

      LanguageChanged(Language, new EventArgs());
    }

    private Uri GetSource(string lang = null)
    {
      if (lang == null) lang = Language;

      // Example: ".../Main.no.hlx" with lang "pl" becomes ".../Main.pl.hlx"; a source without the
      // ".no.hlx" ending yields the same URI for every language.
      return new Uri(Regex.Replace(Source.AbsoluteUri, @"\.no\.hlx$", string.Format(".{0}.hlx", lang)));
    }

    internal XDocument GetDocument(string lang = null)
    {
      var uri = GetSource(lang);
      if (Resources.ContainsKey(uri.AbsoluteUri) == false)
        return null;

      return Resources[uri.AbsoluteUri];
    }

    public static object GetLocalizationParameters(DependencyObject obj)
    {
      return obj.GetValue(LocalizationParametersProperty);
    }

    public static void SetLocalizationParameters(DependencyObject obj, object value)
    {
      obj.SetValue(LocalizationParametersProperty, value);
    }

    public static readonly DependencyProperty LocalizationParametersProperty;

    private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      var frameworkElement = dependencyObject as FrameworkElement;
      if (frameworkElement != null)
        LocalizationManager.TryExecuteAction(frameworkElement);
    }


    internal void Initialize()
    {
      // If the current language's document is already cached, this source counts as loaded, so
      // repeated Source sets do no work.
      if (GetDocument() != null)
        return;

      var path = Path.GetDirectoryName(Assembly.GetAssembly(Application.Current.MainWindow.GetType()).Location);
      path = Path.Combine(path, "debugLocalization");

      foreach(var lang in Languages)
      {
        var source = GetSource(lang);
        // Strips the "/name;component/" prefix, lowercases and turns slashes into dots, so
        // "/App;component/Res/Main.no.hlx" becomes "res.main.no.hlx".
        var debugFileName = Regex.Replace(source.AbsolutePath, @"^/.+;component/", string.Empty).ToLower().Replace("/", ".");
        debugFileName = Path.Combine(path, debugFileName);

        Stream stream;
        try
        {
          stream = File.Exists(debugFileName)
            ? File.OpenRead(debugFileName)
            : Application.GetResourceStream(source).Stream;
        }
        catch (IOException)
        {
          // A language that cannot be opened is skipped, and GetDocument later returns null for
          // it.
          continue;
        }
        catch (Exception)
        {
          continue;
        }

        // Only the first document loaded for a URI is kept.
        if (Resources.ContainsKey(source.AbsoluteUri) == false)
        {
          var xDoc = XDocument.Load(stream);
          Resources.Add(source.AbsoluteUri, xDoc);
        }
      }
    }

    internal Dictionary<string, string> GetSentences(string path, string lang = null)
    {
      var sentences = new Dictionary<string, string>();

      var keys = path.Split('/');
      var mPath = string.Empty;

      // Example: "menu/file/open" gives
      // "/root/module[@name='menu']/module[@name='file']/text[@name='open']".
      foreach (var key in keys.Take(keys.Length-1))
        mPath += string.Format("/module[@name='{0}']", key);

      var xPath = string.Format("/root{0}/text[@name='{1}']", mPath, keys.Last());

      // Languages with no document or no matching element are left out of the result rather than
      // mapped to null.
      foreach (var l in Languages)
      {
        var doc = GetDocument(l);
        if (doc == null)
          continue;

        var e = doc.XPathSelectElement(xPath);
        if (e != null)
          sentences.Add(l, e.Value);
      }

      return sentences;
    }


    #endregion
  }
}
