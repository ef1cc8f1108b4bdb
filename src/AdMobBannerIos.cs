/*
 * iOS banner wrapper that inherits all behaviour from the shared base unchanged.
 */
using UnityEngine;
using Prime31;

public class AdMobBannerIos : AdMobBannerFENNEREL  
{

}
