/// <summary>
/// Ajax helpers shared by several pages (registered for Ajax beside the page's own class). The attendance
/// pages register it but call none of its members.
/// </summary>
public partial class AjaxGeneral
{
}
