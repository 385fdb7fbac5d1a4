/// <summary>Told when a GridController steps on (or into) the cell of its object.</summary>
public interface ImOver
{
	void mOver( GridController invoker );
}
