/*
 * Holds one remembered login: number, password, server address and mobile.
 */
namespace IxlaRix.Model
{
    public class HistoryLoginModel
    {
        public string Number { get; set; }
        public string Password { get; set; }
        public string ServerAddress { get; set; }
        public string Mobile { get; set; }
    }
}
