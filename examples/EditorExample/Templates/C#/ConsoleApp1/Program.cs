/*
 * Empty console program template whose Main takes the arguments and does nothing.
 */
namespace ConsoleApp1
{
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
