namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Marks an input component whose text can carry a mnemonic (accelerator) character.
	/// </summary>
	public interface IAcceleratorTarget
	{
	}
}
