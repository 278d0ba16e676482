/*
 * Picks an action from the first argument: "ask" or "kill" closes processes named by the second
 * argument, and "SetVisioConfigFile" writes the Visio config file. No arguments, or any other
 * value, does nothing.
 */
namespace EvroLix
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0)
                return;

            switch (args[0])
            {
                case "ask":
                case "kill":
                    CheckProgram.Check(args);
                    break;
                case "SetVisioConfigFile":
                    SetVisioConfigFile.Set();
                    break;
                default: // nothing to do
                    break;
            }
        }
    }

}
