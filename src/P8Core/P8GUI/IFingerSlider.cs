using P8Core.P8Input;

namespace P8Core.P8GUI
{
	/// <summary>A component dragged through InputServer: it follows the finger that touched it until it leaves the screen.</summary>
	public interface IFingerSlider
	{
		/// <summary>The finger touched the object.</summary>
		void mButtonDown(Press press);

		/// <summary>The finger left the screen, wherever it was.</summary>
		void mButtonRelease();

		/// <summary>The finger moved, from movement.start to movement.end.</summary>
		void mMovement(MovementStruct movement);
	}
}
