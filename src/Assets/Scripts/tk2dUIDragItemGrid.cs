using UnityEngine;

// Arrasto da carta no editor (não é o do 2D Toolkit): enquanto o botão da carta está pressionado
// (CardDown até CardRelease) a carta segue o mouse, presa à grade do editor.
public class tk2dUIDragItemGrid : MonoBehaviour
{
    Card card;
    bool dragging;

    void Start()
    {
        card = GetComponent<Card>();
    }

    void Update()
    {
        bool held = CardBoard.instance.DraggingCard == card;
        if (held && !dragging)
            dragging = true;
        else if (!held && dragging)
            ButtonRelease();

        if (dragging)
        {
            Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = SnapCalculate(new Vector3(mouse.x, mouse.y, transform.position.z));
        }
    }

    public void ButtonRelease()
    {
        dragging = false;
    }

    // Arredonda x e y para a grade do editor
    public static Vector3 SnapCalculate(Vector3 pos)
    {
        Vector2 grid = LevelEditor.instance.GridSize;
        return new Vector3(Mathf.RoundToInt(pos.x / grid.x) * grid.x, Mathf.RoundToInt(pos.y / grid.y) * grid.y, pos.z);
    }
}
