/*
 * Registers the conge check-box command by name; when it is checked, the plate builder rounds
 * edges shorter than 0.03 using the rayon spin box value.
 */
using System.Windows.Forms;
using OblaLio.Api.V251;
using OblaLio.Api.V251.Extensibility;
using System.IO;
using EX = OblaLio.Api.V251.Extensibility;

namespace OblaLio.Api.V251.Examples
{
	internal static class PlatinePartCongeRayonCheckBox
	{
		// This name matches the Name element in ribbon.xml.
		private const string commandName = "Manufacturing_v25r1.PlatinePartCongeRayon";

		public static void Initialize()
		{
			Command command = Command.Create(commandName);
		}

		public static Command Command
		{
			get
			{
				return Command.GetCommand(commandName);
			}
		}
	}
}
