/*
 * Shows path manager messages either through the WinForms MessageBox or through the product's
 * InformationDialog and ChooseDialog, depending on a static switch. An empty title becomes the
 * path manager name. In the dialog mode, OK-only messages use InformationDialog and return OK.
 * Other button sets are turned into a list of labels, shown in ChooseDialog, and the chosen index
 * is mapped back to a DialogResult.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Selledor.Baseline.GUI.Common.InformationDialog;
using Selledor.Baseline.GUI.Common;
using Selledor.Utils;

namespace Selledor.Baseline.GUI.PathManager
{
   class PathManagerMessageBox
   {
      /// <summary>
      /// This is static, so one setting applies to every later call in the process.
      /// </summary>
      static bool bUseBaselineEEMessageBoxes = false;
      public static bool UseBaselineEEMessageBoxes 
      {
         get
         {
            return bUseBaselineEEMessageBoxes;
         }
         set
         {
            bUseBaselineEEMessageBoxes = value;
         }
      }

      public static DialogResult Show(string strMsg)
      {
         return Show(strMsg, Properties.Resources.namePathManager, MessageBoxIcon.Information);
      }

      public static DialogResult Show(string strMsg, string strTitle, MessageBoxIcon icon)
      {
         // Only the empty string is replaced here, so a null title is passed on unchanged.
         if (strTitle == string.Empty)
         {
            strTitle = Properties.Resources.namePathManager;
         }

         if (bUseBaselineEEMessageBoxes)
         {
            // In this mode the icon is not used.
            InformationDialog.ShowInformationDialog(strMsg, strTitle);
            return DialogResult.OK;
         }
         else
         {
            return MessageBox.Show(strMsg, strTitle, MessageBoxButtons.OK, icon);
         }
      }

      public static DialogResult Show(string strMsg, string strTitle, MessageBoxButtons buttons, MessageBoxIcon icon)
      {
         if (strTitle == string.Empty)
         {
            strTitle = Properties.Resources.namePathManager;
         }

         if (bUseBaselineEEMessageBoxes)
         {
            if (MessageBoxButtons.OK == buttons)
            {
               return Show(strMsg, strTitle, icon);
            }
            int iDefault;
            List<Pair<string, DialogResult>> translation
               = MessageBoxButtonsToStrings(buttons, out iDefault);
            int index = ChooseDialog.ShowChooseDialog(strTitle, strMsg, false, iDefault, TranslationToStrings(translation));
            // The returned index selects a pair directly and must lie within the list.
            return translation[index].B;
         }
         else
         {
            return MessageBox.Show(strMsg, strTitle, buttons, icon);
         }
      }

      #region Private Methods

      /// <summary>
      /// Converts a <see cref="MessageBoxButtons"/> to a
      /// <see cref="ChooseDialog"/>. Returns the number of the default button. Does not set the Title or Text of the dialog.
      /// </summary>
      /// <param name="buttons">
      /// The <see cref="MessageBoxButtons"/> to convert.
      /// </param>
      /// <param name="iDefaultIndex">
      /// Returns the number of command in the <see cref="ChooseDialog"/> which corresponds to the <see cref="DialogResult"/> that would be selected by pressing Enter.
      /// </param>
      /// <returns>
      /// A list of pairs of possible button labels and the <see cref="DialogResult"/> that corresponds to that label.
      /// </returns>
      static List<Pair<string, DialogResult>> MessageBoxButtonsToStrings(MessageBoxButtons buttons, out int iDefaultIndex)
      {
         // The default is always index 0, the first label, for example Yes for YesNo.
         iDefaultIndex = 0;
         return MessageBoxButtonsToStrings(buttons);
      }

      static List<Pair<string, DialogResult>> MessageBoxButtonsToStrings(MessageBoxButtons buttons)
      {
         List<Pair<string, DialogResult>> translation = new List<Pair<string,DialogResult>>();
         switch (buttons)
         {
            case MessageBoxButtons.AbortRetryIgnore:
               translation.Add(TranslationFor(DialogResult.Abort));
               translation.Add(TranslationFor(DialogResult.Retry));
               translation.Add(TranslationFor(DialogResult.Ignore));
               break;
            case MessageBoxButtons.OK:
               translation.Add(TranslationFor(DialogResult.OK));
               break;
            case MessageBoxButtons.OKCancel:
               translation.Add(TranslationFor(DialogResult.OK));
               translation.Add(TranslationFor(DialogResult.Cancel));
               break;
            case MessageBoxButtons.RetryCancel:
               translation.Add(TranslationFor(DialogResult.Retry));
               translation.Add(TranslationFor(DialogResult.Cancel));
               break;
            case MessageBoxButtons.YesNo:
               translation.Add(TranslationFor(DialogResult.Yes));
               translation.Add(TranslationFor(DialogResult.No));
               break;
            case MessageBoxButtons.YesNoCancel:
               translation.Add(TranslationFor(DialogResult.Yes));
               translation.Add(TranslationFor(DialogResult.No));
               translation.Add(TranslationFor(DialogResult.Cancel));
               break;
            // Any other value shows a single OK choice.
            default:
               translation.Add(TranslationFor(DialogResult.OK));
               break;
         }
         return translation;
      }

      static string[] TranslationToStrings(List<Pair<string, DialogResult>> translation)
      {
         string[] result = new string[translation.Count];
         for (int i = 0; i < translation.Count; i++)
         {
            result[i] = translation[i].A;
         }
         return result;
      }

      static Pair<string, DialogResult> TranslationFor(DialogResult dialogResult)
      {
         // The labels are the enum names, for example "Retry".
         return new Pair<string, DialogResult>(dialogResult.ToString(), dialogResult);
      }
 
      #endregion

   } // Class: PathManagerMessageBox
}
