/*
 * Turns arrow-key presses along the carousel's axis into carousel steps. On a horizontal carousel,
 * right and left call MoveNext and MovePrevious; on a vertical one, down and up do the same. Each
 * of these returns this gameObject, so the key selection stays on this widget. Presses across the
 * axis fall through to the normal UIKeyNavigation lookup.
 */
using UnityEngine;

class CarouselKeyNavigation : UIKeyNavigation
{
    public CarouselBase carousel;

    protected override GameObject GetRight()
    {
        if (carousel.Direction == CarouselBase.CarouselDirection.Horizontal)
        {
            carousel.MoveNext();
            return gameObject;
        }
        return base.GetRight();
    }

    protected override GameObject GetLeft()
    {
        if (carousel.Direction == CarouselBase.CarouselDirection.Horizontal)
        {
            carousel.MovePrevious();
            return gameObject;
        }
        return base.GetLeft();
    }
    
    protected override GameObject GetUp()
    {
        if (carousel.Direction == CarouselBase.CarouselDirection.Vertical)
        {
            carousel.MovePrevious();
            return gameObject;
        }
        return base.GetUp();
    }

    protected override GameObject GetDown()
    {
        if (carousel.Direction == CarouselBase.CarouselDirection.Vertical)
        {
            carousel.MoveNext();
            return gameObject;
        }
        return base.GetDown();
    }
}
