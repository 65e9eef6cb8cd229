/*
 * Holds a user ID and password as plain strings for a login request.
 */
namespace jalteTec.Entity
{
    public class Login
    {
        public string userId { get; set; }

        public string passWord { get; set; }
    }
}
