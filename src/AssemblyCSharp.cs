// The namespace that ColorSwitch, PvpPanel, PvpReadyPanel, RatePanel, RevivePanel, TurnCtrl and
// earnPanel import; nothing is used from it.
namespace AssemblyCSharp {
}
