/*
 * Interactive harnesses that open the single and multiple user selection dialogs, either empty or
 * filled with four sample users, and print the chosen users to the console. Each method builds and
 * disposes its own dialog. Each blocks until a person closes the window, because the dialogs are
 * shown modally or through Application.Run. The User objects are built inline, so the harnesses do
 * not depend on any user service.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.GUI.UserSelectionDialog.Tests
{
    using System;

    using Selledor.Baseline.GUI.UserSelectionDialog;

    /// <summary>
    /// Manual checks for SingleUserSelectionDialog, one with no data and one with a sample list.
    /// </summary>
    public class TestSingleUserSelectionDialog
    {
        /// <summary>
        /// Runs the dialog as the main form of a message loop with no UserList assigned, to see how
        /// the empty state looks; Application.Run returns only after the form closes.
        /// </summary>
        public void TestEmptyInit()
        {
            SingleUserSelectionDialog form = new SingleUserSelectionDialog();
            System.Windows.Forms.Application.Run(form);
        }

        /// <summary>
        /// Fills the dialog with four users, shows it modally, then writes the picked user to the
        /// console. Console.WriteLine prints only a line break when SelectedUser is null.
        /// </summary>
        public void TestSetUserList()
        {
            SingleUserSelectionDialog dialog = new SingleUserSelectionDialog();
            // Each sample user gets a fresh Guid.NewGuid(), so Guid values change from run to run
            // while Sid, Name, UserName and PrincipalName stay fixed.
            User user1 = new User
            {
                Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1185"),
                Name = "Alice Sample",
                UserName = "EXAMPLE-AR\\asample",
                Guid = Guid.NewGuid(),
                PrincipalName = "asample@corp.example"
            };

            User user2 = new User
            {
                Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1177"),
                Name = "Bob Tester",
                UserName = "EXAMPLE-AR\\btester",
                Guid = Guid.NewGuid(),
                PrincipalName = "btester@ar.corp.example"
            };

            User user3 = new User
            {
                Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1170"),
                Name = "Carol Demo",
                UserName = "EXAMPLE-AR\\cd",
                Guid = Guid.NewGuid(),
                PrincipalName = "cd@ar.corp.example"
            };

            User user4 = new User
            {
                Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1123"),
                Name = "Dana Placeholder",
                UserName = "EXAMPLE-AR\\dplaceholder",
                Guid = Guid.NewGuid(),
                PrincipalName = "dplaceholder@ar.corp.example"
            };

            // The order of these Add calls is the order in which the list is handed to the dialog.
            List<User> userList = new List<User>();
            userList.Add(user1);
            userList.Add(user2);
            userList.Add(user3);
            userList.Add(user4);

            // The list is assigned before ShowDialog, which blocks until the dialog closes, so
            // this is the last point at which users can be supplied for display.
            dialog.UserList = userList;

            dialog.ShowDialog();
            System.Console.WriteLine(dialog.SelectedUser);
            // Dispose is called explicitly because a form shown with ShowDialog is not disposed
            // when it closes; the multiple-selection harnesses use using blocks instead.
            dialog.Dispose();
        }
    }

    /// <summary>
    /// Manual checks for MultpleUserSelectionDialog, mirroring the single-selection harness but
    /// reading a list of selections.
    /// </summary>
    public class TestMultipleUserSelectionDialog
    {
        /// <summary>
        /// Opens the dialog modally with no users; the using block disposes it once ShowDialog
        /// returns.
        /// </summary>
        public void TestEmptyInit()
        {
            using (MultpleUserSelectionDialog dialog = new MultpleUserSelectionDialog())
            {
                dialog.ShowDialog();
            }
        }

        public void TestSetUserList()
        {
            using (MultpleUserSelectionDialog dialog = new MultpleUserSelectionDialog())
            {
                // These are the same four sample users as in the single-selection harness, rebuilt
                // here so this test owns its own objects.
                User user1 = new User
                {
                    Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1185"),
                    Name = "Alice Sample",
                    UserName = "EXAMPLE-AR\\asample",
                    Guid = Guid.NewGuid(),
                    PrincipalName = "asample@corp.example"
                };
    
                User user2 = new User
                {
                    Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1177"),
                    Name = "Bob Tester",
                    UserName = "EXAMPLE-AR\\btester",
                    Guid = Guid.NewGuid(),
                    PrincipalName = "btester@ar.corp.example"
                };
    
                User user3 = new User
                {
                    Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1170"),
                    Name = "Carol Demo",
                    UserName = "EXAMPLE-AR\\cd",
                    Guid = Guid.NewGuid(),
                    PrincipalName = "cd@ar.corp.example"
                };
    
                User user4 = new User
                {
                    Sid = new SecurityIdentifier("S-1-5-21-3324466965-1879414340-115836972-1123"),
                    Name = "Dana Placeholder",
                    UserName = "EXAMPLE-AR\\dplaceholder",
                    Guid = Guid.NewGuid(),
                    PrincipalName = "dplaceholder@ar.corp.example"
                };
    
                List<User> userList = new List<User>();
                userList.Add(user1);
                userList.Add(user2);
                userList.Add(user3);
                userList.Add(user4);

                dialog.UserList = userList;

                dialog.ShowDialog();
                // SelectedUsers is read after ShowDialog returns but still inside the using block,
                // so the dialog is not yet disposed; one line is printed per chosen user.
                foreach (var user in dialog.SelectedUsers)
                {
                    System.Console.WriteLine(user);
                }
            }
        }

    }
}
