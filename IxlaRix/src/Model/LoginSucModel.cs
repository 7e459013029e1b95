/*
 * Holds a user's account details: two mobile fields, a nickname, group, email, avatar and
 * MzNumber.
 */
namespace IxlaRix.Model
{
    public class LoginSucModel
    {
        public string MobileNumber { get; set; }

        public string Mobile { get; set; }


        public string NickName { get; set; }

        public string GroupName { get; set; }

        public string Email { get; set; }

        public string Avatar { get; set; }

        public string MzNumber { get; set; }
    }
}
