public class EraSelectPanel : Popup
{
}
