/*
 * Holds the account fields of a WeChat binding, including a password, the user type as a string
 * and BindFlag.
 */
namespace IxlaRix.Model
{
    public class WechatBindingModel
    {
        public string MobileNumber { get; set; }

        public string Password { get; set; }
        
        public string NickName { get; set; }
        
        public string GroupName { get; set; }
       
        public string Email { get; set; }

        public string Avatar { get; set; }

        public string UserType { get; set; }
        public bool BindFlag { get; set; }
    }
}
