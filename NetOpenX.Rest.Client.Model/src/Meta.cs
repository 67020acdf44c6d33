namespace NetOpenX.Rest.Client.Model
{
    /// <summary>
    /// Kaydın META bilgisi. Every record class carries it as its "Meta" member, left out of the
    /// JSON when null. Nothing here reads its contents, so it has no members of its own: it is
    /// written as {} and any keys inside a "Meta" object that is read are skipped.
    /// </summary>
    public class Meta
    {
    }
}
