/// <summary>
/// One line of a Regime level's diet: how many insects of a type must be eaten.
/// </summary>
[System.Serializable]
public class RegimeElement {

	public Insecte_Base.TypeInsect typeInsect;
	public int quantity;
}
