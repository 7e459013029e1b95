/*
 * Pairs the local version string with an integer Scope.
 */
namespace IxlaRix.Model
{
    public class SoftwareVersionModel
    {
        public string LocalVersion { get; set; }
        public int	Scope { get; set; }
       
    }
}
