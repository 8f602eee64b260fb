/*
 * Registers a command whose button is enabled when a license or trial check passes. Executing it
 * puts a nested tool on the active window. The tool loads its options panel from resources and
 * shows a validate button in its tool guide. While enabled, it keeps a cached start-length value
 * in step with its spin box's text changes.
 */
using System.Drawing;
using Cryptlex;
using OblaLio.Api.V251.Examples.Properties;
using OblaLio.Api.V251.Extensibility;
using OblaLio.Api.V251.Modeler;

namespace OblaLio.Api.V251.Examples
{
	internal class TremieDecentreAllCapsule : CommandCapsule
	{
		#region Constructors

		public TremieDecentreAllCapsule()
			: base(CommandName, Resources.TremieDecentreAllText, Resources.TremieRondCarreIncline, Resources.TremieDecentreAllHint)
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Starts disabled and prepares the ten shared spin boxes once; OnUpdate decides enablement
		/// afterwards.
		/// </summary>
		protected override void OnInitialize(Command command)
		{
			command.IsEnabled = false;
			TremieDecentreAllStartLongueurSpinBox.Initialize();
			TremieDecentreAllStartLargeurSpinBox.Initialize();
			TremieDecentreAllCenterXSpinBox.Initialize();
			TremieDecentreAllCenterYSpinBox.Initialize();
			TremieDecentreAllDiametreSpinBox.Initialize();
			TremieDecentreAllHauteurSpinBox.Initialize();
			TremieDecentreAllAngleSpinBox.Initialize();
			TremieDecentreAllAngle1SpinBox.Initialize();
			TremieDecentreAllRayonSpinBox.Initialize();
			TremieDecentreAllCroquageSpinBox.Initialize();
		}

		/// <summary>
		/// Resets to disabled first, so a failed or throwing check leaves the command disabled.
		/// </summary>
		protected override void OnUpdate(Command command)
		{
			command.IsEnabled = false;
			try
			{
				LexActivator.SetProductData(@"YOUR_PRODUCT_DATA");
				LexActivator.SetProductId("YOUR_PRODUCT_ID", LexActivator.PermissionFlags.LA_USER);
				int IsLicenseGenuine = LexActivator.IsLicenseGenuine();
				int IsTrialGenuine = LexActivator.IsTrialGenuine();

				// A status of 0 from either check is enough: a genuine license with a failed trial
				// check still enables the command.
				if (IsLicenseGenuine == 0 || IsTrialGenuine == 0)
				{
					command.IsEnabled = true;

				}
			}
			catch (LexActivatorException)
			{

			}
		}

		protected override void OnExecute(Command command, ExecutionContext context, Rectangle buttonRect)
		{
			Window window = Window.ActiveWindow;
			// Each execution creates a new tool instance, replacing the window's current tool.
			window.SetTool(new TremieDecentreAll());
		}

		#endregion

		#region Fields

		public const string CommandName = "Manufacturing_v25r1.TremieDecentreAll";

		private class TremieDecentreAll : Tool
		{
			#region Private Variables
			int TremieDecentreAllStartLongueur;
			#endregion

			#region Constructors

			public TremieDecentreAll()
				: base(InteractionMode.Solid)
			{
			}

			#endregion

			#region Overrides

			public override string OptionsXml
			{
				get { return Resources.TremieDecentreAllOptions; }
			}

			protected override void OnInitialize()
			{
				InitializeToolGuides();
			}

			#endregion

			#region Initialization

			private void InitializeToolGuides()
			{
				ToolGuideLayout gridLayout = new ToolGuideLayout();

				// The validate button is looked up by its command name, so that command must be
				// registered separately.
				gridLayout.AddButton(Command.GetCommand("Manufacturing_v25r1.TremieDecentreAllValidate"));
				SetToolGuideLayout(gridLayout);
			}

			#endregion

			/// <summary>
			/// Subscribing on enable and unsubscribing on disable keeps repeated activations from
			/// stacking handlers on the spin box command.
			/// </summary>
			protected override void OnEnable(bool enable)
			{
				if (enable)
				{
					TremieDecentreAllStartLongueur = TremieDecentreAllStartLongueurSpinBox.Value;
					TremieDecentreAllStartLongueurSpinBox.Command.TextChanged +=
						startLongueurCommand_TextChanged;
				}
				else
					TremieDecentreAllStartLongueurSpinBox.Command.TextChanged -=
						startLongueurCommand_TextChanged;
			}

			private void startLongueurCommand_TextChanged(object sender, CommandTextChangedEventArgs e)
			{
				TremieDecentreAllStartLongueur = TremieDecentreAllStartLongueurSpinBox.Value;
				TremieDecentreAllStartLongueurSpinBox.Value = TremieDecentreAllStartLongueur;
			}
		}
		#endregion

	}
}
