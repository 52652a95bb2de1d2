/*
 * Runs SEMIT7Form as the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace SEMI_T7
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new SEMIT7Form());
        }
    }
}
