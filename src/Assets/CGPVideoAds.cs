/*
 * Implements IGPVideoAds with an empty body and adds no members.
 */
using VideoAdslib;

public class CGPVideoAds : IGPVideoAds
{
}
