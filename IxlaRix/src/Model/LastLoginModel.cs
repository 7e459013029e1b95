/*
 * Pairs an account number with the time of its last send, kept as a string.
 */
namespace IxlaRix.Model
{
    public class LastLoginModel
    {
        public string Number { get; set; }
        public string LastSendDateTime { get; set; }
    }
}
