public class FortumoObject
{
    /*
     *
     * @productName will be the product name you entered to your service page. 
     * @messageId will be unique Id for transaction, which is sent by Fortumo. 
     * @serviceId will be your this given service id.                                         
     * @creditAmount will give you how many coins user will get from this particular transaction.
     * @creditName will be the credit name you provide in your service.
     * @priceAmount price of the service.
     * @priceCurrency Price currency.
     * @paymentCode MCPayment code.
     * @userId User Id.
     * @billingStatus Billing status "pending, ok, failed, chargeback". 
     * */

	public string productName { get; set; }

	public int messageId { get; set; }

	public string serviceId { get; set; }

	public string creditAmount { get; set; }

	public string creditName { get; set; }

	public string priceAmount { get; set; }

	public string priceCurrency { get; set; }

	public string paymentCode { get; set; }

	public string userId { get; set; }

	public int billingStatus { get; set; }
}
