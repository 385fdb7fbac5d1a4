/// <summary>Handler of an ICar's events.</summary>
public delegate void OnMovementDirectionHandler( ICar owner );
