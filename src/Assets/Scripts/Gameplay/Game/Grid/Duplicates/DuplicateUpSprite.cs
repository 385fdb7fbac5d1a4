/*
 * Copies one sprite's current frame onto another, and at Start moves its own world y to the value
 * the grid gives for its row.
 */
using UnityEngine;
using P8Core;

[RequireComponent(typeof(SpriteComponent))]
public class DuplicateUpSprite : P8Component {
    public SpriteComponent ToCopy;
   public SpriteComponent ToPaste;

    override protected void Start()
    {
        
        base.Start();
        // The y of the fractional grid position selects the height through GetY_forDepth; x and z
        // stay unchanged.
        Vector2 pos_GR = Grid.Model.FromWorldToGridF(transform.position);
        float worldZ = Grid.SINGLETON.GetY_forDepth(pos_GR.y);

        Vector3 poswith_Z = transform.position;
        poswith_Z.y = worldZ;

        this.transform.position = poswith_Z;
    }

    public void Apply()
    {
      ToPaste.ChangeFrame( ToCopy.CurrentFrame,false);
    }

}
