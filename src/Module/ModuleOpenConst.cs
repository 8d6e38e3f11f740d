/*
 * Integer identifiers for game modules; PlaneControl uses the plane value both to query that
 * module's state and to build the name of the module-open event it listens for.
 */
namespace Proj_CarFactory.Module
{
    public class ModuleOpenConst
    {
        public const int invest = 1;
        public const int Task = 2;
        public const int Box = 3;
        /// <summary>
        /// The value 4 makes PlaneControl subscribe to the event named Module_OpenResponse4.
        /// </summary>
        public const int plane = 4;
        public const int Sell = 5;
        public const int Wheel = 6;
        public const int CarShow = 7;
        public const int Removal = 8;
        public const int Port = 9;
    }
}
