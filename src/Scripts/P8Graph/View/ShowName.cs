using UnityEngine;

namespace P8Graph.View
{
	public class ShowName : MonoBehaviour
	{
		private TextMesh _textMesh;

		// Use this for initialization
		void Start ()
		{
			//tenta captura o text mesh deste proprio objeto. senao existir, cria a componente!
			_textMesh = this.GetComponent<TextMesh>();
			// If the object has no TextMesh, one is added.
			if( !_textMesh )
			{
				_textMesh = this.gameObject.AddComponent<TextMesh>();
			}

			mNewName();
		}

		/// <summary>
		/// Change the text.
		/// </summary>
		void mNewName()
		{
			// Shows the GameObject's name; it has to be called again after a rename.
			if(_textMesh!=null)
			{
				_textMesh.text = name;
			}
		}
	}
}
