/*
 * Holds a login reply in which every flag, islogin included, is a string rather than a bool.
 */
namespace jalteTec.Entity
{
    public class LoginResult
    {
       public string islogin { get; set; }
       public string isRepair { get; set; }
       public string isService { get; set; }
       public string error { get; set; }
       public string userpriv { get; set; }
    }
}
