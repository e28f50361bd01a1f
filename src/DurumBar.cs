namespace ProgressBar
{
    /// <summary>
    /// The progress of a transfer run; the host reads Durum to move its bar.
    /// </summary>
    public class DurumBar
    {
        public int Durum { get; set; }
    }
}
