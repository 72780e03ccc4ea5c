using System;
using System.Security;
using System.Security.Principal;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace ExecAs
{
    [Microsoft.VisualBasic.CompilerServices.StandardModule]
    internal sealed class Module1
    {
        [STAThread()]
        public static void Main()
        {
            // User, password, domain and program are all required, so with fewer than four
            // arguments only the usage is printed and nothing is started.
            if (My.MyProject.Application.CommandLineArgs.Count < 4)
            {
                // Too few arguements
                Console.WriteLine("Error: too few command line arguments");
                Console.WriteLine("-------------------------------------");
                Console.WriteLine("Usage:");
                Console.WriteLine("execas user password domain exec [args]");
                Console.WriteLine("-------------------------------------");
                return;
            }
            else
            {
                ProcessStartInfo myStart = new ProcessStartInfo();
                // Positional order is user, password, domain, then program.
                myStart.FileName = My.MyProject.Application.CommandLineArgs[3];
                myStart.Domain = My.MyProject.Application.CommandLineArgs[2];
                myStart.UserName = My.MyProject.Application.CommandLineArgs[0];
                string myPassword = My.MyProject.Application.CommandLineArgs[1];
                myStart.Arguments = " ";

                // Arguments after the program are appended one by one, each after a space. For
                // example, the extra arguments a and b give "  a b". An argument that is empty or
                // holds a space or quote is put in quotes, with backslashes before a quote doubled
                // and each quote escaped, so that the program receives it whole.
                for (int i = 4; i <= My.MyProject.Application.CommandLineArgs.Count - 1; i++)
                {
                    string myArgument = My.MyProject.Application.CommandLineArgs[i];
                    if (myArgument.Length == 0 || myArgument.Any(c => char.IsWhiteSpace(c) || c == '"'))
                        myArgument = "\"" + Regex.Replace(Regex.Replace(myArgument, @"(\\*)""", @"$1$1\"""), @"(\\+)\z", "$1$1") + "\"";
                    myStart.Arguments = myStart.Arguments + " " + myArgument;
                }

                myStart.WorkingDirectory = My.MyProject.Application.Info.DirectoryPath;
                myStart.RedirectStandardInput = true;
                myStart.RedirectStandardError = true;
                myStart.RedirectStandardOutput = true;
                SecureString mySecurePassword = new SecureString();

                using (mySecurePassword)
                {
                    // The password is copied one character at a time, and then sealed so no
                    // further characters can be added.
                    foreach (char x in myPassword)
                        mySecurePassword.AppendChar(x);
                    mySecurePassword.MakeReadOnly();
                    // The copy is taken inside the using block because the original SecureString
                    // is disposed when the block ends, and the copy must still hold the password
                    // for Process.Start.
                    myStart.Password = mySecurePassword.Copy();
                }

                myStart.UseShellExecute = false;
                myStart.CreateNoWindow = false;
                myStart.WindowStyle = ProcessWindowStyle.Normal;

                try
                {
                    // Create new process
                    Process.Start(myStart.FileName, myStart.Arguments, myStart.UserName, myStart.Password, myStart.Domain);
                }
                catch (Exception ex)
                {
                    // On a failed start only the message is printed.
                    Console.WriteLine(ex.Message);
                }
            }
        }
    }
}
