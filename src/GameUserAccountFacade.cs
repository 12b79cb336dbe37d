using DeepThought;

/// <summary>
/// The game's facade over the sign-in service; it is the UserAccountFacade of the application.
/// </summary>
public class GameUserAccountFacade : UserAccountFacade
{
	public GameUserAccountFacade(Neuron parent, CreationParameters param) : base(parent, param)
	{
	}
}
