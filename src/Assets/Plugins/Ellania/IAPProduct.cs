// A store product as IAPAgent's product query returns it.
public class IAPProduct {
	public string		m_id;
	public string		m_name;
	public string		m_formattedPrice;
	public string		m_currencyCode;
	public double		m_currencyAmount;
}
