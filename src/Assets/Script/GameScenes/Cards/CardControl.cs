/*
 * Lifts a card's body to local y 15 when it is selected and returns it to zero when it is
 * deselected, keeping isSelected in step with that offset. A card can be selected in three ways:
 * by pointer hover, which toggles it; by PutupCards, when the sibling Card's point equals the
 * "type" entry; or by Putup3redCard, only for a red 3. SetCardStartPo resets the card to the
 * unselected state.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Script.GameScenes.Cards
{
    public class CardControl : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
    {
        public Action<CardControl> OnClick;
        private float lastDown;
        public Transform body;

        /// <summary>
        /// True exactly when body sits at the raised offset (0, 15, 0).
        /// </summary>
        public bool isSelected = false;



        public void Putup3redCard()
        {
            if (transform.GetComponent<Card>().cardPoint == "3" && transform.GetComponent<Card>().cardColor == "red")
            {

                 isSelected = true;

                body.localPosition = new Vector3(0, 15, 0);

            }

        }

        public void SetCardStartPo()
        {
            isSelected = false;
            body.localPosition = Vector3.zero;
        }

        public bool PutupCards(HashtableEx selestCardsList)
        {
           
            bool a = false;

            // The point must be numeric text; a point such as "A" makes int.Parse throw here.
            int cardType = int.Parse(transform.GetComponent<Card>().cardPoint);



            // With type 7, a card with point "7" is lifted and returns true, while any other card
            // is left as it was and returns false.
            if (selestCardsList.GetInt("type") == cardType)
            {

                
                 isSelected = true;

                 a = true;

                body.localPosition = new Vector3(0,15,0);

               

            }

            return a;
        }


        public void Distory()
        {
            this.OnClick = null;
            GameObject.Destroy(this.gameObject);
        }

        public void OnPointerDown(PointerEventData eventData)
        {

        }

        public  void OnPointerEnter(PointerEventData eventData)
        {
           
                // Each enter flips the state, so passing over the same card twice lifts it and
                // then lowers it. Without a body, hover does nothing.
                if (this.body)
                {

                if (isSelected == true) {
                    this.body.localPosition = Vector3.zero;
                    isSelected = false;
                } else {
                    this.isSelected = true;
                    this.body.localPosition = new Vector3(0, 15, 0);
                }



            }
          
        }
    }

}
