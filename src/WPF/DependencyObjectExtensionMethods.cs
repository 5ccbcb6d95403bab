/*
 * Extension helpers for WPF objects. Getters, setters and action runners marshal the call onto the
 * object's Dispatcher when it comes from another thread. Other helpers find the TreeViewItem
 * container for a data item at any depth of a TreeView. The last ones parse a TextBox's text as a
 * double, accepting either '.' or ',' as the decimal separator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace WPF
{
  public static class DependencyObjectExtensionMethods
  {
    /// <summary>
    /// These delegate types let DependencyObject's GetValue and SetValue overloads be passed to
    /// Dispatcher.Invoke, which takes a Delegate plus its arguments.
    /// </summary>
    delegate void SetValueDelegate(DependencyProperty dp, object value);
    delegate void SetKeyValueDelegate(DependencyPropertyKey dp, object value);
    delegate object GetValueDelegate(DependencyProperty dp);

    public static ReturnType GetThreadSafeValue<ReturnType>(this DependencyObject Target, DependencyProperty Property)
    {
      // CheckAccess is false off the dispatcher thread. Invoke then runs GetValue synchronously on
      // that thread and returns the boxed value, which is cast to ReturnType as on the direct
      // path.
      if (!Target.Dispatcher.CheckAccess())
        return (ReturnType)Target.Dispatcher.Invoke(new GetValueDelegate(Target.GetValue), Property);

      return (ReturnType)Target.GetValue(Property);
    }

    public static void SetThreadSafeValue(this DependencyObject Target, DependencyProperty Property, object Value)
    {
      if (!Target.Dispatcher.CheckAccess())
      {
        Target.Dispatcher.Invoke(new SetValueDelegate(Target.SetValue), Property, Value);
        return;
      }

      Target.SetValue(Property, Value);
    }

    public static void SetThreadSafeValue(this DependencyObject Target, DependencyPropertyKey PropertyKey, object Value)
    {
      if (!Target.Dispatcher.CheckAccess())
      {
        Target.Dispatcher.Invoke(new SetKeyValueDelegate(Target.SetValue), PropertyKey, Value);
        return;
      }

      Target.SetValue(PropertyKey, Value);
    }

    public static void ExecuteThreadSafeAction(this DependencyObject dp, Action action)
    {
      if (!dp.Dispatcher.CheckAccess())
      {
        dp.Dispatcher.Invoke(action);
        return;
      }

      action();
    }

    /// <summary>
    /// Dispatcher.Invoke blocks until the function has run on the dispatcher thread and passes its
    /// return value back.
    /// </summary>
    public static T ExecuteThreadSafeAction<T>(this DependencyObject dp, Func<T> action)
    {
      if (!dp.Dispatcher.CheckAccess())
        return dp.Dispatcher.Invoke(action);

      return action();
    }

    public static void ClearSelection(this TreeView input)
    {
      object model = input.SelectedItem;
      if (model == null)
        return;

      TreeViewItem item = input.ContainerFromItem(model);
      if (item == null)
        return;

      item.IsSelected = false;
    }

    public static TreeViewItem ContainerFromItem(this TreeView treeView, object item)
    {
      // The TreeView's own generator only knows top-level items, so on a miss the search descends
      // through the child containers.
      TreeViewItem container = (TreeViewItem)treeView.ItemContainerGenerator.ContainerFromItem(item);
      if (container != null)
        return container;
      return ContainerFromItem(treeView.ItemContainerGenerator, treeView.Items, item);
    }

    #region Hidden functions
    private static TreeViewItem ContainerFromItem(ItemContainerGenerator parentItemContainerGenerator, ItemCollection itemCollection, object item)
    {
      foreach (object child in itemCollection)
      {
        TreeViewItem childContainer = (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(child);
        // A child with no generated container stops the scan of this level and returns null. The
        // caller one level up then moves on to its next child.
        if (childContainer == null)
          return null;
        TreeViewItem resultContainer = (TreeViewItem)childContainer.ItemContainerGenerator.ContainerFromItem(item);
        if (resultContainer != null)
          return resultContainer;
        resultContainer = ContainerFromItem(childContainer.ItemContainerGenerator, childContainer.Items, item);
        if (resultContainer != null)
          return resultContainer;
      }
      return null;
    }
    #endregion

    public static double? GetTextAsDouble(this TextBox textBox, NumberStyles numberStyle = NumberStyles.Float)
    {
      String text = textBox.Text.Trim();

      if (String.IsNullOrEmpty(text))
      {
        return null;
      }

      String separator = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
      // Example: with ',' as the culture separator, input "3.5" becomes "3,5" and parses to 3.5.
      // Under a '.' culture, "3,5" becomes "3.5".
      String altSeparator = separator == "." ? "," : ".";

      // Parse user input containing ',' or '.' regardless of actually used format
      text = text.Replace(altSeparator, separator);

      double result;
      if (double.TryParse(
        text,
        numberStyle,
        CultureInfo.CurrentUICulture.NumberFormat,
        out result))
      {
        return result;
      }
      else
      {
        return null;
      }
    }

    public static bool IsTextNumeric(this TextBox textBox, NumberStyles numberStyle = NumberStyles.Float)
    {
      return textBox.GetTextAsDouble(numberStyle) != null;
    }
  }
}
