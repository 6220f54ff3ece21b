namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// Marks a job part whose properties carry data annotations, so that
    /// ValidateDataAnnotations can check it.
    /// </summary>
    public interface IValidatableJobPart
    {
    }
}
