/*
 * Holds the account details returned on registration: mobile number, nickname, group, email and
 * avatar.
 */
namespace IxlaRix.Model
{
    public class RegistSucModel
    {
        public string MobileNumber { get; set; }

        public string NickName { get; set; }

        public string GroupName { get; set; }

        public string Email { get; set; }

        public string Avatar { get; set; }
    }
}
