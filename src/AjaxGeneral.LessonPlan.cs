/// <summary>Ajax helpers that several pages register; TeachingPlan registers the class and calls none of them.</summary>
public partial class AjaxGeneral
{
}
