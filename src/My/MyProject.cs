/*
 * Creates a single MyApplication when the class is first used and returns that same instance from
 * the Application property.
 */
namespace ExecAs.My
{
    [global::Microsoft.VisualBasic.HideModuleName()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    internal static class MyProject
    {
        /// <summary>
        /// Readonly, so every read of Application gets this one object.
        /// </summary>
        private static readonly MyApplication m_MyApplication = new MyApplication();

        [global::System.ComponentModel.Design.HelpKeyword("My.Application")]
        internal static MyApplication Application
        {
            [global::System.Diagnostics.DebuggerHidden()]
            get
            {
                return m_MyApplication;
            }
        }
    }
}
