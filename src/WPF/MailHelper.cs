/*
 * Opens the user's default mail client with a prefilled message by building a mailto URI and
 * starting it as a process, and formats environment and license details into a plain-text block
 * for support mail. Every SendMail overload ends in the one taking an owner window, which shows a
 * warning dialog when no mail handler can be started. VersionInfo is a static slot for version
 * details that the methods here do not read.
 */
namespace WPF {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.IO;

    public class MailHelper {
        public static ZenvoriaApplicationVersionInfo VersionInfo {
            get;
            set;
        }

        public static bool SendMail(string mailAddress, string subject, string content) {
            return SendMail(null, mailAddress, subject, content, null);
        }

        public static bool SendMail(string mailAddress, string subject, string content, IEnumerable<FileInfo> attachments) {
            return SendMail(null, mailAddress, subject, content, attachments);
        }

        public static bool SendMail(Window owner, string mailAddress, string subject, string content, IEnumerable<FileInfo> attachments) {
            try {
                // Only the body is URI-escaped here; CreateMailContent appends recipient and
                // subject as given and escapes each attachment path itself.
                Process.Start(CreateMailContent(mailAddress, subject, Uri.EscapeUriString(content), attachments));
                return true;
            } catch (Win32Exception) {
                string msg = "Det er ikke funnet noen standard E-post klient, kan derfor ikke opprette E-post til support." + Environment.NewLine + Environment.NewLine + "Du må kontakte support per telefon";
                if (owner != null) {
                    WPFCommonDialogs.ShowWarningDialog(owner, msg);
                } else {
                    WPFCommonDialogs.ShowWarningDialog(msg);
                }
                return false;
            }
        }

        /// <summary>
        /// Writes one label-value line per field; the Service Pack line appears only when it has
        /// text, a blank line separates system from program details, and LoginMode is written as
        /// its own unlabeled line.
        /// </summary>
        public static string BuildApplicationInfoString(ZenvoriaApplicationVersionInfo info) {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Windows versjon: {0} {1}", info.FriendlyVersion, info.Bit); sb.AppendLine();
            sb.AppendFormat("Kernel versjon: {0}", info.OSVersion); sb.AppendLine();
            if (!string.IsNullOrEmpty(info.ServicePack)) { sb.AppendFormat("Service Pack: {0}", info.ServicePack); sb.AppendLine(); }
            sb.AppendLine();
            sb.AppendLine(string.Format("Informasjon fra programmet ({0}):", info.ActiveProduct));
            sb.AppendFormat("Plassering: {0}", info.Path); sb.AppendLine();
            sb.AppendFormat("Versjon: {0}", info.AssemblyVersion); sb.AppendLine();
            sb.AppendFormat("Server: {0}", info.Server); sb.AppendLine();
            sb.AppendFormat("Database: {0}", info.Database); sb.AppendLine();
            sb.AppendLine(info.LoginMode);
            sb.AppendFormat("Rammeverk: {0}", info.DatabaseFrameworkVersion); sb.AppendLine();
            sb.AppendFormat("Forvaltning: {0}", info.DatabaseFacilityManagementVersion); sb.AppendLine();
            sb.AppendFormat("SmartKalk: {0}", info.DatabaseSmartKalkVersion); sb.AppendLine();
            sb.AppendFormat("SmartOppfølging: {0}", info.DatabaseProjectEconomyVersion); sb.AppendLine();
            sb.AppendFormat("SmartProd: {0}", info.DatabaseProjectTrackingVersion); sb.AppendLine();
            sb.AppendLine("-- Lisensinformasjon --");
            sb.AppendFormat("Kundenr: {0}", info.CustomerNumber); sb.AppendLine();
            sb.AppendFormat("Maskinkode: {0}", info.MachineId); sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Builds mailto:address?subject=...&amp;body=..., prefixing mailto: only when missing and
        /// using a placeholder recipient when the address is null or empty. With attachments, each
        /// full path is quoted, followed by a semicolon, escaped and concatenated; an empty
        /// sequence still adds the attachments key.
        /// </summary>
        public static string CreateMailContent(string email, string subject, string content, IEnumerable<FileInfo> attachments) {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(email) && !email.StartsWith("mailto:")) {
                email = string.Format("mailto:{0}", email);
            } else if (string.IsNullOrEmpty(email)) {
                email = "mailto:<Ukjent mottaker>";
            }
            sb.Append(email);
            sb.Append("?");
            sb.Append("subject=" + subject ?? "");
            sb.Append("&");
            sb.Append("body=" + content ?? "");
            if (attachments != null) {
                sb.Append("&attachments=");
                foreach (FileInfo fileInfo in attachments) {
                    sb.Append(Uri.EscapeUriString("\"" + fileInfo.FullName + "\";"));
                }
            }
            return sb.ToString();
        }
    }
}
