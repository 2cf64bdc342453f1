/// <summary>
/// The wait overlay of the menus, shown around each server call: the loading indicator's panel.
/// </summary>
public class Page_StandBy : LoadingPop
{
}
