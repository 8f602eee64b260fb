/*
 * Two static wrappers that create and look up, by name, the check-box commands for the spline
 * option and the sphere-diameter option of edge grooving. Initialize only creates each command and
 * leaves its state as Command.Create gives it, and Command fetches the command again on every
 * access.
 */
namespace OblaLio.Api.V251.Examples
{
    #region GrugeageEdgeSplineCB
    internal static class GrugeageEdgeSplineCB
    {
        private const string commandName = "Manufacturing_v25r1.GrugeageEdgeSplineCheck";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion

    #region GrugeageEdgeDiametreSphereCB
    internal static class GrugeageEdgeDiametreSphereCB
    {
        private const string commandName = "Manufacturing_v25r1.GrugeageEdgeDiametreSphereCheck";

        public static void Initialize()
        {
            Command command = Command.Create(commandName);
        }

        public static Command Command => Command.GetCommand(commandName);
    }
    #endregion
}
