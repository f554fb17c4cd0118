/*
 * Shows the user's coin, gem, orb and power-stone counts as shortened text and keeps those labels
 * current. Init takes the user data from UserService and subscribes one handler per currency
 * property, adding each returned handle to the view's disposables. It then calls every handler
 * once, so the labels show values before any change arrives. The power-stone and orb backgrounds
 * act as alternatives, and UpdateShowPowerStone leaves exactly one of them active.
 */
using UnityEngine;
using UnityEngine.UI;
using VELTEVEX.Business;
namespace VELTEVEX.Views {
public class TopCurrencyView : BasePanelView {
	public Text CoinText;
	public Text GemText;
	public Text OrbText;
	public Text PowerStoneText;
	public GameObject PowerStoneBg;
	public GameObject OrbBg;
	
	public UserData UserData {get;set;}
	public void Init() {
		UserData = UserService.UserData;

		//对象中属性的value发生变化的同时，触发Subscribe中订立的方法。
		//对象中的属性绑定方法，当属性发生变化时，触发对应的方法。
		this.AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(UserData, () => UserData.UserCoin, this.OnUserCoinChanged));
		this.AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(UserData, () => UserData.UserGem, this.OnUserGemChanged));
		this.AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(UserData, () => UserData.UserOrb, this.OnUserOrbChanged));
		this.AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(UserData, () => UserData.UserPowerStone, this.OnUserPowerStoneChanged));
		
		// The handlers run only when a property changes, so they are called directly here to fill
		// the labels with the current values.
		this.OnUserCoinChanged();
		this.OnUserGemChanged();
		this.OnUserOrbChanged();
		this.OnUserPowerStoneChanged();

		this.UpdateShowPowerStone();
	}
	public void UpdateShowPowerStone() {
		this.PowerStoneBg.SetActive(UserService.CanPowerStoneShow());
		// This reads activeSelf right after it is set, so the orb background is always the
		// opposite of the power-stone background. For example, if CanPowerStoneShow returns false,
		// the orb background is shown.
		this.OrbBg.SetActive(!this.PowerStoneBg.activeSelf);
	}

	public void OnUserCoinChanged(){ 
		this.CoinText.text = Converters.ShortenNumberText(this.UserData.UserCoin);
	}
	public void OnUserGemChanged(){ 
		this.GemText.text = Converters.ShortenNumberText(this.UserData.UserGem);
	}
	public void OnUserOrbChanged(){ 
		this.OrbText.text = Converters.ShortenNumberText(this.UserData.UserOrb);
	}
	public void OnUserPowerStoneChanged(){ 
		this.PowerStoneText.text = Converters.ShortenNumberText(this.UserData.UserPowerStone);
	}
}
}
