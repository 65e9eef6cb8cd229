namespace jalteTec.com.dothing
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void loginCheckCompletedEventHandler(object sender, loginCheckCompletedEventArgs e);
}
