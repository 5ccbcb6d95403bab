/*
 * Manual check that shows a choice dialog with a caption, a two-line message and three options,
 * then writes whatever ChooseDialog.ShowChooseDialog returns to the console.
 */
using System;
namespace Selledor.Baseline.GUI.Common.Tests
{

    class TestChoseDialog
    {
        public void Test()
        {
            string[] l = new string[]{
                "Create a new project",
                "Propagate the project options.",
                "Kill the bunny"
            };
            string s = 
                "The WordCount program counts the number of words, lines and characters \r\nin a text file. The program, in combination with this page, is meant as";
            string caption = "Chose...";
            Console.WriteLine(ChooseDialog.ShowChooseDialog(caption, s, l));
        }
    }
}
