using P8Core.P8Input;

namespace P8Core.P8GUI
{
	/// <summary>A component pressed through InputServer.</summary>
	public interface IButton
	{
		/// <summary>The finger touched the object.</summary>
		void mButtonDown(Press press);

		/// <summary>The finger left the screen over the object that it touched: the button was tapped.</summary>
		void mButtonUp(Press press);

		/// <summary>The finger left the screen elsewhere: the press was cancelled.</summary>
		void mButtonRelease();
	}
}
