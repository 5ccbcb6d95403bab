/*
 * Contract for objects that draw themselves onto a Graphics and report a project name, a control
 * name and a window handle.
 */
using System;
using System.Drawing;

namespace Selledor.Baseline.GUI.Common
{
    public interface IPrintable
    {
        void PrintControl(Graphics g);
        string GetNameOfProject();
        string GetControlName();
        IntPtr GetHandle();
    }
}
