/*
 * Declares the public class RouteCommand in MControls, with no members.
 */
namespace MControls
{
    public  class RouteCommand
    {


    }
}
