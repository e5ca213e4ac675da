using UnityEngine;

namespace SuperAwesome {
/**
 * @brief utility enumerator which wraps the banner's positioning options
 * @var TOP      = 0
 *      if choen, banner will appear pinned to the top edge of the screen
 * @var BOTTOM   = 1
 *      if chosen, banner will appear pinned to the bottom edge of the screen
*/
public enum SABannerPosition {
    /// <summary>
    /// TOP is 0, so a default-initialized SABannerPosition is TOP.
    /// </summary>
    TOP = 0,
    BOTTOM = 1
}
/**
 * @brief utility enumerator which provides an easy map to all the possible
 * events that an interstitial/banner can send.
 * @var adLoaded			= 0
 *      easy map for the ON_AD_LOADED event
 * @var adFailedToLoad		= 1
 *      easy map for the ON_AD_FAILED_TO_LOAD" event
 * @var adAlreadyLoaded		= 2
 *      easy map for the ON_AD_ALREADY_LOADED" event
 * @var adShown 			= 3
 *      easy map for the ON_AD_SHOWN" event
 * @var adFailedToShow  	= 4
 *      easy map for the ON_AD_FAILED_TO_SHOW" event
 * @var adClicked			= 5
 *      easy map for the ON_AD_CLICKED" event
 * @var adEnded				= 6
 *      easy map for the ON_AD_ENDED" event
 * @var adClosed 			= 7
 *      easy map for the ON_VIDEO_CLOSED event. Available only on video
 */
public enum SAEvent {
    /// <summary>
    /// Numbers run from 0 to 7 with no gaps, so a new event needs the next free value.
    /// </summary>
    adLoaded = 0,
    adFailedToLoad = 1,
    adAlreadyLoaded = 2,
    adShown = 3,
    adFailedToShow = 4,
    adClicked = 5,
    adEnded = 6,
    adClosed = 7
}
/**
 * @brief utility enumerator which wraps the kids version's config options
 * @var PRODUCTION = 0
 *      if choen, all config calls will be made to the production environment
 * @var STAGING   = 1
 *      if chosen, all config calls will be made to the staging/test environment
*/
public enum SAConfiguration {
    /// <summary>
    /// PRODUCTION is 0, so an unset SAConfiguration means production.
    /// </summary>
    PRODUCTION = 0,
    STAGING = 1
}
/**
 * @brief utility enumerator which wraps the video ad orientation options
 * @var ANY      = 0
 *      if chosen, then the current video ad will play no matter what
 * @var PORTRAIT   = 1
 *      if chosen, video ad will be supplied only if it is corresctanlge and in
 * 		portait mode (height > width)
 * @var LANDSCAPE   = 2
 *      if chosen, video ads will be supplied only if the are rectangle and in
 * 		landscape mode (width > height)
*/
public enum SAOrientation {
    /// <summary>
    /// ANY is 0, so a default-initialized SAOrientation accepts any orientation.
    /// </summary>
    ANY = 0,
    PORTRAIT = 1,
    LANDSCAPE = 2
}
}
