namespace Summary.Lanvelor.Services
{
    /// <summary>
    /// Contract for the accounting system's payments; PaymentService implements it.
    /// </summary>
    public interface IPaymentService
    {
    }
}
