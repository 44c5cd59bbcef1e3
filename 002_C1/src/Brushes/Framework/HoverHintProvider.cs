/*
 * Shows hover hints for WinForms controls and decides when each hint appears and disappears.
 * SetHint keeps one text per control in a hashtable and hooks mouse, key and child-add/remove
 * events on that control and its direct children. A MouseEnter finds the nearest ancestor that has
 * a hint and records it as currentControl. It then restarts a 10 ms tracking timer, whose ticks
 * compare elapsed times with the reshow, tracking and auto-hide delays. ShowHintAt raises Showing
 * so handlers can cancel or replace the text before the popup opens, and CloseHint clears the
 * current control, stops tracking and records when and where the hint was hidden. The public Show
 * overloads skip the hover checks and can arm a separate auto-hide timer.
 */
namespace Brushes.Framework
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using C1.Win.C1InputPanel;

    /// <summary>
    /// ToolboxItem(false) keeps the component out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal class HoverHintProvider : Component, IExtenderProvider
    {
        /// <summary>
        /// Shared by all four delay setters, which throw it before changing any field.
        /// </summary>
        private const string NegativeDelayMessage = "Delays cannot have negative values.";
        /// <summary>
        /// Keys are controls and values are their hint strings. Outside design mode, a key's
        /// presence also means AttachHandlers has run for that control and its children, and
        /// SetHint relies on this to avoid subscribing twice.
        /// </summary>
        private Hashtable hints = new Hashtable();
        private FadePopup popup;
        /// <summary>
        /// 0x1f4 is 500. It only feeds the other delays through the ShowDelay setter; the timer
        /// tick never reads it directly.
        /// </summary>
        private int showDelay = 0x1f4;
        /// <summary>
        /// 0x1388 is 5000 ms. A showing hint closes once this long has passed since lastActivity.
        /// </summary>
        private int autoHideDelay = 0x1388;
        /// <summary>
        /// Wait from hoverStart before showing, used when the last close was at least trackingDelay
        /// ago.
        /// </summary>
        private int reshowDelay = 500;
        /// <summary>
        /// Shorter wait used only while the previous close is still more recent than this value.
        /// </summary>
        private int trackingDelay = 100;
        private bool enabled = true;
        /// <summary>
        /// When true, hints show even if the top-level window lacks focus, and deactivating the
        /// owner form no longer closes them.
        /// </summary>
        private bool showWithoutFocus;
        /// <summary>
        /// Form whose Deactivate and FormClosed events are currently subscribed; ShowHintAt moves
        /// the subscription when the hinted control lives on a different form.
        /// </summary>
        private Form ownerForm;
        /// <summary>
        /// Created on the first MouseEnter with a 10 ms interval; CloseHint disables it, so
        /// tracking resumes only after another MouseEnter.
        /// </summary>
        private Timer trackTimer;
        /// <summary>
        /// Used only by Show calls with a positive duration; it is separate from the hover
        /// auto-hide, which is driven by the tracking timer.
        /// </summary>
        private Timer autoHideTimer;
        /// <summary>
        /// Set when the popup opens and on every mouse move over a hooked control, so moving the
        /// mouse postpones the auto-hide.
        /// </summary>
        private DateTime lastActivity;
        /// <summary>
        /// Start of the current hover; the show delay is measured from here.
        /// </summary>
        private DateTime hoverStart;
        /// <summary>
        /// DateTime.MinValue until the first close, so the first hover always waits reshowDelay.
        /// </summary>
        private DateTime lastHide;
        /// <summary>
        /// Control whose hint is pending or showing; null when nothing is tracked.
        /// </summary>
        private Control currentControl;
        /// <summary>
        /// Screen position of the mouse at the last close. A MouseEnter for the same control does
        /// not restart tracking while the pointer is still exactly there.
        /// </summary>
        private Point lastHidePosition;
        /// <summary>
        /// Location handed to ShowHintAt for hover hints. Showing handlers receive it through
        /// PopupEventArgs, and the popup anchor is taken from e.GetRawLocation.
        /// </summary>
        internal static Point OffScreenPoint = new Point(-1000, -1000);
        /// <summary>
        /// Encoded image data for the Focused, Pressed, Disabled, Selected and Checked states.
        /// GetSchemeImage passes one of them to ResourceLoader.DecodeImage on every call.
        /// </summary>
        private static string FocusedImageData = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAABydJREFUaEPtVmlzFUcMnPz/HxeucCaAbbDBBza+wOTDpqWWejTz9mGgKhRVmBLjVqu7NbvPNvxx/e/SfvgPzD9c7YedduWfYb5ae7qfsnn16f6/zV8We9Qv5bOsGG+7vwkfqL2iszCWQrMDTOPaQ4QUchYbQvX8bdjgeVGJtc14kAzyKi8sB7ptqHVPF9DMlfbMvElnU8Qr6An75rydX7vUZaYOl+cjfFlimvo0M8xFUEhkIB91WoO2VSmzazxbVQ0CaWZ5hHXDnnWzXN7EAyrLN/vAilirhB1cubleJM2K4HiKqOll2i6mhaPuYlwFMRgWFsQL4yoLyizTKcgBDSyubKQktdTqyanSpbfNtNEjoLh5mmu4IM2FDcM3MG7+bHV+Y7XVCQ2VrqGyqa+zINPA3HNv7cwI24yeszgBxrvYnpxyB+OaUmdnTcxoRVDc8Pejr4q6mdueXmS0NHxRKajGCRNUfZiN/bSespkezCduhq04B8xVLpgWgG8cnBVRZClxAmVNmGMbUihlItvPcdZQysxMkUpO3kgRXBAyf5Y2OUO6kbi5AEw7u16soOY5gtOJGVvbbIrr5dRLGwInM6WYGJspApKZOrY2LafJyqhF45T2h3O8VCcz1zbX+nC9oMQQ17OLeW3NZufVcnpl09U4kE3jKeIDnLDBnH6mWJG5Wlo0FCV7UjDIk8mWEc1mLsUpwCDzTCBbigczDbF2I5GGWm2TOrmcRSsMNx9XqWNjWK44xultAGcMm1mzHMNMf5zFHyk5MjPV1cPsyq8wl35t1tEWEPzVLAAfZiqOLtYjlFt3ALdjN1gliLugZXGaGu3AqIE9rKJNTP9FyrK1a5OlfwJq4wrV73ozr9qGVZnLOG1q0Z8Hq/EANqfOtEN8OV/e6/RgtO+5hLxwMtQ0szliBG2qHp2hkgGYuavl/zbg5lLvbmtN8DEsDQj9O57pJAgSI6oJHFPcwukDUlFkVBkXyzbNBykFMJzLg2dbqqmhIWyj6OC883VBOzhbrGgT4GYfIX3QFFnbrwbiErf/cUEN6WeLLGG2Xh4fs0haBBkPIkCZeWu5J9RrMjO/HQdoKxP4dGVHC2nO2Nbax+i0x9kIresbv4TaRTaTwnVs7emIc2pm1puiC9JF5GNaAMim2bcArYEYZeZqW21JbpabP2RRgVang73q5NT5tueNnVmQkiTPEUmJrcW1SYViBDJIM4Ew72ZEjE+W3ZMIlUEaAJabIc2+AvIQDCRbHzVu0BiGiKOTV8j0UGZr5h1XRCmYCkzL2WXcTCdOFse1FS9SwMw7x1bVQ4YjXS2UJbqF7nh5TdZtwq8ZkXxMncSo4a9KQVxrPE4CVWFandnOrAnX1q7jMt98ZOgVbcBHiZVVBCFzfWPzavRLUXNBWiE6020znbbQ2S6SNKNN6TK6WiTRuaVeTrw7QbY6IMZp4LDgJCUYzMEehnMQFTJyM6u91AyApT3b2tS4+XD5B3Vkp/xsg2HcpDlcGhUUCW+2q6NuruPA74e4LkjezWiy//twsfIWgFMDOL2kB9nU28xt4STIk1l95LlmRr1gsI9fZISAQjtwfQtb3opZisN0myDML9652k85aVMxrmYB22ZmwzwX1dv5ptlzitwQOJnnU4ongmzQ4Yupi0cMo5Vl4mQA3Hxg1C1VNIxzM9g187NUAAiH0vUg03ywPEOBckARPXaS1B1dAKaFJ200h21MjFGm2+ZKfQ1P6b6gPfUknE/37SSup414BcqIXWybzeaNItByHHzmkpSldaciCMpFerQWcPOTGi/bFKTb7S9PiqahYSFpwlgYo9Ejf3v6tntMOrXp54iPox2tq79iqxGDeX95PMZH3MaNIKMy9G+XZujt8hhSls+i2GKajxMyCszsMzs3gfhMr7lpptPrr4JFbgO+GfWmnB6hwojYoinLtlWdzSB1dSiq082mpwzPrL4DijJlhee93tAsnVOP0vyojAzX0L4ZhrJHngqIp7Oh31a8Eaer2K4d472eEmRhHlVMy96Sm3P2MAe6zsPRZoJkzEwDRCqN5aTH2jxtc/d4CsdVJ1IjRqMt5ro5L8Jns6zCBMbnXG9reLz/PC0L+uYHyRLgFDP4d4dX06QjGGo3IkRaEPzOo+LaD6irp4JAprrey8wYdA91KvhpK2YxcJl5UNR2NaWku5k3LOz9DUym8nHtmU0RpPf3zCBPgNzUFDkp6JlKt6PYzNU/q3eGtdM0zPd34pEiyz0g+8mWTFYLamS7qPD30n/PU9DGZutzVcc10dV9rY98s9vgYTZOZlNKXmeInWlxh+IJqTx5yZ6YIzNvVlyE+4ug3is2D2bemfe8rdY332qj4Lc3/3nb651e5G//wr7xG0uyuxf2K36HrX7b331Uv+JHtfoDd/dR3X1Ut/4m/l2+Seovs/7M3/sv+93/hr7zR+ruhf3kF/YfmMxTVlV+T0MAAAAASUVORK5CYII=";
        private static string PressedImageData = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACTtJREFUaEPFWulaW7kS1H3/lwx4xYBZTTJZyO1auqVzbAI4PyKETnV1VbWcbyYJdv73+/fvdvYK89mrne3Elf+9+XW8wqSY3s0tPtrvLnwN+KoaKIFLZVCSq72GCJsNu6vtKIsZx28D/YLBL4fsOdh30QOmnKGJnhw0lu/gyhHm88UMV43XbB+N9W2o2ziUg3XIhclyHK/MKkEN0p1s7rf+Q1a9shqjycfr1683GkWHoP16TRmfx55gehLUUZlohLE6p7geNQlVlNUwU+mMrMQ4Nw28sgbxO66dk8ufFEfkjRQku8yvYZ4tRfVVo/zaxl77OXd/osbkn/GFU986uAoNEwTjjN1+/ZQDpTXqKPNnkH4Qd2UUTS4HDPrgVGkQZQpkQazXLMbjJJC2RxA6QSwnn1qypYjSPHrr5xvm05Fztv0Ag4MgHj+AXBSVtlSrr8nhsIUAJZ9GzuQIhuOIqqH0coZm22wdxKkiZHRMZgyXocoaAlxezXbZvqew3+AYWTzc8sePMLauZAw4HwG/ixtXMdHjZNssjQq7G5NQrN1o69pAoeaijbVCiGpESQDapMoARTiXT8cqKZfMH142+tG+/wcnD594/icCTEAXYnv5vckrRUl7ljuyZGGhzJoULYCEJEWYz2wz8QumZtqtNamGYo0noH1jqfN4zfhZ2UYfeuw7MfG3IL7ZCJyCmPwt+PguACUUYskPmWpJHJNrgXTQBHQBuoNBk7G+cveLDKFT2N3NPjlzDdhw1lXZaPr6NR5x8AK+AlFhA6q+xoLnayPyFxU6tBxpAx9o6RGTM8lyWXJVTN6tQqlrL4MroMoiZ92pVteG5CUObgChysnEaIqW+CUmm3qJFaxOAWBKRdGUAmBcu0vT0oPkyVH0O5Xm6TrM6jdKyRoeh/h6OdgXhSp+kURtqjNBNWsOXGmwOpQk7QQG5dDDAZNlpEgPCag5HJ6zUfG2vBzasxSZ4KDDyzNs2PR7MQjJarXkXQ862mLRrVMHNpnGB47cMsgloBQb1FIVZktt7jESlZbYJVvPh/b0fHh6fo5ThBYZ7L5oM8PrBA6zqSd2bHsSKU4oMKoxt4ElKUCJhdCZVZA2/Xy0Rwvce5TcQiAzHg5nWTT5yXWOyohuliB4tp4FmuvHp8dYCppttOSRAKeUMKOWwt/G8gzeXuZkTHx8iM3ZnJ+gajKhmXWbnamnorsROnh6SQ3M0X+gxL0sKzCIugw0qHG0B6yAPNEQFGaZJJ/Js5D54d4uGITvnei0SiEPRQCbS3I/iI0nWY8VGt32cB+nv++1VPP0k0B4aD40KNJAaI9ohfVQQQ17uA8z0J0VFTSklPr+PmVObHc1AD1sLeHZFl9dmO+w4hwaIOQkYAuoGFaNtjQ7goQXnTOBsu7vYnJ2B/2+Y7T3sFu3502D2d/dt9Bpg0rPSIorwahp+301AkIlpjAYl/sUG4SZaL+/3d/FttMko2CmyotZFHAybFhx3rJxC86ewMz1jDGmwTDd1VaiQwdNkWG+zU1dFNKBVWuent19C8ENRLJB34FLdaeLTIOT/hsKAGhPsC8ButOQmHwj3biVUFmhwFeyUJLB5CwG/00lBhKG3oCUzDfXFKDHhTLI29trMDKBtIw2duM1m3U2RRmTWXIqNL4rqFWD4Lrroox68I/zJWtSTJ3XSTILggwlIomnzTtUqGPteLqUrXrQVInJ17vrmzDTj4YAI3BGV5qMhEAbZq309x7I3YSnLLg077jAmeo9MkPZNeR31+0KD7ivmAA0rOiSt+jq+hqlVHFt2sqfPgooFUhN4LwoJqN3aouvcyw9bLdrdF71M4pgSDm0QHDVJW7bNG93V7FjbeFUHAGLbfAKdTIejWwYuAGg42QFlX0X5l6GbHcFs0UVoaC3t/SxOXnLjTqeExt1JLFcSB7fNBOlwo2Mu9psrzZK3G4FNtQHhjnazN1umD+u0AWZmzbfAqow9zayaZVaqzuBcc2Ka0QbnJTbFlS3bdgemMQtOvYLsLHWiXKzBq9vtTbBa9PMAPXiXEMKhUioe5bmW97Yg5mRtGkTT8qtlMlvN5hs9XtgpozSk9drRKx4es9xSDaSxSFNY41itfa52qwDI6j80cpuimUOTUjDYL90YHAymlkiOXmtO65bPNTDTp3VySPdXYwqfVut1qtYRUU5tCcpQ0sRMXm97GrEYItZrZbAKwhILvEcJ1OEhowrZDEuPKRozAEWMWIVk+GNCTIQ95OQ5uB1VjeurZo7hmM+RJymoG4bGLXSvKyID4KlzEssn3AusJdxBr1QIw7sFUoQHtCGHgwL1jrjCykRoURywUzMZJ0a2enPmcHIQ8J34XUbgoedCojMD56JeLXEtWf+t8pSFqjJi8VygW9nBSQGu7zsA5IHvWxDw9LIcNBicTkxw3BJG0GYGXwZOszRJACKckMDAUgtmxETE6BWj3FkkizMGyW/wGTrxOIVJjMCvRIKmE4Ms8NOeSC6zFscCTz54tgJTxjlvDwZ0cjiuIgtRHWU0/uzzFtw2GVMpm2xuED6AiCnSQHBJQSBAIT9mjVZLJ4oeAWe8IjXXSYvpNHjyDT0rBxFZ47V8Dhlnm9O6mTiMGgMX+PcfHEi6GS6yPYFj4sL2OK4/MLT21kXIqFMWZmjB2ec2UYYdQNwYvE5+cvF5ReSOfOCZZAwM1FtCnKFpsEZY7sIl6QNieQzlAlu0RJmKzRNuenpZkbUDOfGLxgp3qmwEzOIl6/XYj0me46mOaXjInWXLPHLMVx7ME8Mf+TzNf8D8x/+63u3dfp/jHdt/s/zg7qTsv6758nfNP9M/kNz/vlx4qnf0v+w5n8+f/CPW8nm5skfmu/90T3+VeqDfw/qsn9oPv477scZ/K337J0/Y7z308nJH2L+zjz8pPRpqJ8lz9zt6KfeTxD64fvM3eodhTOA3ic5c/+dud6fOgP098PqjbGPg9kbiPV+4IcA3ro8e+U7rkfv2B6/h3vM4F3ms9eJN8dPv6F96l1uvad/5uofRdTHDx8H8QnK+Yuf3Zy7+ZHTuavpI7Dz9vwzuuEjuvdh86eI+aHkp0p+qHnu8qfA809+jz8LPsX482d/ZP3Jhz9zr0/SPwX4TwXOXa3+GcQZoP/ziPp3Eh8H83+M8rF/i2LVX5n/D9j/hOLtAawwAAAAAElFTkSuQmCC";
        private static string DisabledImageData = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACmVJREFUaEPtVel6U0cW7Hn/ZyALhCUk8YQ1gzFeAGOszZZkSbYk7xsY8g5Ty+m+V4IJgT/JxyRf5aROnarqa0jIvy5/309f/BfCX4z0xUl+Mv6+eL9/MfP+NK9TX/UAeNGpwJPw9wUPnOS0Ti/eA+DTS62Y9hjWYUjZxGLHZJUbFfGmP83XsIEnOqoXcp5foffjK0giHJ/AK172R6rC3RGYXLwHfJroK+p1k4vfJwyfh8lu4XfAbpFQ3FVKGQ7JFZpzKIEqBg+c6UO3ldDfZSKlfqrC5+/G5+/HOQOCdXI+kxxjvaBiJ8347LEkAw7FgiOvK+E6VrBF1fhsNkXMt1htzZi3UU8+n/lNQ/wscxPMUELfO3+3h/CeD7pROuOMFbyKvbcuw3vqyUuYrgovFVFXszHGN672FL7aPXsHKFnyIOb1RotZQZjJU+RZUR1OIbLOIgw5RgLzHpSkfygpgHONuvxRWUGALWpEe5J1dHo14nw3irzCdVgv7fyuqxHCSNpnwqKMujjnmQmPTt8ycxLY9ToHXKnkUwJzoEriJpGmTKLU69WQ5rfDFElXYL4dEjibvIXPSnXVM1QQDlOJnbwdBM95KYPjun41PL4apuPKgZbB8Zt6snCGla9eQleyevKGxUgqLKJ3TCxy1fsGIni5ionvlMDxG3CtRrRnES/nw86RzkcMg9uxo66ZiqP8XQgm+GydI0V0uL4WZ4SPLuvh/tFl/+gNUUplkE6QH7/pp+ILUjMd2p0zseZe6Onwspf7aD1UN+bhm55jyJBf9uJEsecih3EgagT5ebF41I58D+Eu2QWsIgHwsprXr2FOB3ZfdA8ucouKuJKI24A8Ra89GBC2tA1C+Exsh5WlUjz9jJBiv9yGO98KV2Old/dVGrhkeHsf+7kkTBOBusQgUHTFaiXtn28R5cDzFgCfRPIDGSjyZMJrDtPKW3S5kZks+jRjUHgaasec6zk4V8y8uo76FLjgTGRQz7J61pkCEjWDR6ZS6E+02n3WzlaREHFq51NNV0uaIHPWntiRYVHogE/iAYRdBIWzCk/OWtOzVolhVawAa1ZUgTVNTlvEWWvMW3HUrBYrD2MGXtbhtDUWTELhqcmVVhI8YBtfOm2m8WmTAd4CCjStBI9q5Ws87UWmMT4FcC6kqiu9s6TBl/cQOHGmoS6RE+p7J1AknlDHKg+BCMJy2ESySWQHTaXCtnDShs+Wm4FMauuu+QwaEhu7p5sJTHgNB8kxrc4UUeHXeQWJSNo9pkoEQV7cUMWsodIVPn494tzIGZAN1W2MTixujAR7ZCaSVeIkk7iVtU6QxMqJolr4SCZMkldDNQ6PX1XtVLBKkTnhPDwiRsAclzWuEQunU8m34fG6JrgIAbKOxlzNNaDk6GgdYUqDcvgDcrg+BLIBEYdfDo5e4uAK8AF9mmGlwToBs1JJUrmJG0UvSv2ka5L1BeZO3MBfmO+EnpUj6HGyP+0cPt85eEHAekDQ4clwEK9xOnhunvpgBBYRJj9KbNCM9ucR7h+suaU+dw7XXIRrNM541hju7zPJuc9wBkSBV5+yzfrBWuodrPb3V3tM1tz7ENd60BWmpyoiV0phJOGzW0UZNKkidGcCEJNvXc6VKlZVrHSp+2RSbCsIr/SmcERFtiozDXRB9ql0p6zAlG01dafLvelyd38ZDiJM8SCucyIVmFmxnLZ5ngGUGlZkoLWgRPDys+3pM84JSDgchpviRMRcZhAWTfhyJZWbMhnuLcnamoppS44t3pa2gOkSV2W8glMkIWBDOBZLFcY8z4tW8iltTZ7WgMNT3OpKBwaIxcbrUgcYLyUcOuPFDuZkkZxWryWzCE6lVGRzUpKITOnKumLhydwPLDLcJp609xaBDqBDe+9JBxCBQSRX8KQwTWP7YBLQwilkEQaFi0Ke2uP/wNSyNUClvYf5n9xihWLlRJjLriW5hVbhu17RHnqL5uhC+DfuBtRdrm2I1pn8jaIavRaeWnTT16T1t2asDDfDZ4PrZoDw46ZgggmHCIsy7IlkERPVUeTd8hHYMGcbPU4NSKPHjd1HjdEjOEQeiz9qjsgp/g8lwSHTHwFFlcHPyI+XHzWGDxtDLA/lwHy4OXy4qfOm1gxX2BZhWZnXtJVhojF6wC6T2SvWtDl8sDl6oLwnrFQa1C3WICeKLKbXs+e83i+ZoohUOnjaHDyA6sPrwX1yKBTFuZKgSwrDmdxPvBkOD+5VK933ZNW0x1AEYRwcuLfBZAWsG8P7G7wGNgb37QHBTBuDXx2r4VeIQlW3sVMMoeOaNnZiebXzK8CV5F7Wq5YwDGyD4V56hYX7vyVpDjBJoOP9UmpbbqeewsfXnMlJ5+XOnnlDWoepH+r6zsJshfTqirVuWEiv+gvIE32AXMqCOKZE61hpW0AdTzsLybdX/V/KjCR1iVWRWkp1n+FfXoYPhFjvZcKwlP6CZ81MnsLao483EIZ/jph0lyovkg2JrPcz3ASIuUlZmbGuZPYkSC9qVnKFTTB1/Wm2juuL/s+J564c3Z9edul70QWgyMEJ/adcwaurAYRxELp3NYVC5rjX3l17EjPdu897d587ltdao6x00wkCcw6HhDABRxA1std6JmWFMz3v/ijYZF5Ttn0qUyREhddww07pxzWRUNzi0zYyd6GvlfD2j4m+7h1NOEDuqO4OOHUUQfTkKs43SJIOXgrCyi5DMX5RKZKO8O1Vsts8bIV7FeLWHelFyR4rdN5O8EWSLapgsoRvw4cii2tAXOlM8glI1ni1Znex6buItLJ9a3XLuL2ydUtrVUdfWMOjqz23EgMCljrPjbdWO6U9SDGX8E0mO0K0QJFozOjxUlrp3CTgM2E+862by52by1Exd6VtJgyfrMzgRq5eVuRGEunLnR8iDFbOK+Q/LG9x2hQt1qVE2AvR9u0jYJ2vmNkGMS13bkB9RtxYbpvfIIqvjfUHrtIVho1mhFkpdw6zgtyZrFMk12OuSDTVUVo+ECubPECaSbavx5rPWi1iGuWx6wgX9fqz1o2l4mtRr1bbJBpLLYa/X2oBcQBZYuZ76nSAUKkyTtJwPSn5/TPlFYswV53gI/xmMasiwuGz1Zk69NQHOsPfAU9nYlDCCp2nPGfz36WnSDZxRj4yT5vmRfluSQYlOVknJcFqnx7JNxBVBMybNHDGGi87/22odNhdCE75Wjvhs0NdJCFAFpn8VidMVizGh8hcvaxABkzOkJDnOituZJGu+JnDZPcHmZyvklVpWmx8s9gknnLqs4lYpVAvpSQNGviylsiL+FAC4tCLJ04KP2l888Run2OqohaAzdVBtFafDXe9RfwarfEh0fVEIq6Aw9f8jg7XFolvQOjw5NWrY5HHz0x3sTKJm8+5Dqs9KmWjfhWu4WUl/VQF1etD8ili/jQ78QtWz3we/+rCm5/++b+6n/lP/P7/TX/mT/1u/U0/+1O/4H/6sz/28//p8Me+4q8Pf+q39KN/Wv31n/2p39J/Pvuf/9182f9oP//f7dp/Qp8frv2L/FWEP/PPk6/iZ/7MP4z++Zn/P37B/gv34WV0J0oj7QAAAABJRU5ErkJggg==";
        private static string SelectedImageData = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAB/1JREFUaEPtVmeXFVUQHP8xZlERxYCKAcwRRTGggoIggmJEVFC/y7KwS9gc/QPX6qrunjszD4XnOR7Desre6go9s893wBvKb780Y/+D8thovLk+zokoj/X8jfJ1fmwbH5h/YD93v+0jVxPxgeEH7XUSm/ieD7gyPp00ll7/KU5kR1euvvIxLP+W5Z/iFpSK47ojLvIuX9ueHLaInQtxyOMWnoz0GRY4fT3DcirVabsOHYEzKJPZEs9MpSU61AfLtTEMmXI6n1adOJ1PPs0TCuWMjikCnhRkHeW1NK6b4Mnq/EiIpJIr3TWifYsf8eRQzfjBQ3aCXJ2ctbKOshcQ/aGsAfkQruaG7ivOuahyL/c9r3zf6pH2cOTx2ohWMIO19RCN6OHQO2GVT3nfvVMMhdg53RFRxi6pR/Ki9BHI8neVXXN1hi6U71C2H45VkVPFiOZVQAvlk9FMAuNkWcUa0zMMQEfT5kmWM0ep29H6rdLuSlnzMjxbyhqmcqE4D0WrMmvfNpFj2o3gpnxjWMMUT8t0lGmPBZW/LisAT2CC+y2Q0BUzKGNrw6hCwFdEKK1Oq80wzDILq9V0RYXQh2TlK5ZXvywrX/q0JniKQfxQJFlB+QsCC+dqxVuLnQGy/EVZVr+HEJe7OteqvHKiGKCKJM/aibLcsRrbhZXP25qvn1cuA8tVZuUEnkypBztEpJ7cT5iF8mcGO4kpqJOrlJzKG/Da+HGcyHTN5daHMnwcZSzHvL+U5HhZUijgKwPGQY6hfKx4RySmX6zXrrtk5U8NS5xGkOYUT7cVEXOd5aWjZfkoOwFfIYaumAdEjjZl6ROq14J+UuVrxiKTmkufNGXxSFk64tMJjFDMRbqbgWvw8mEuh8siiUe5GoeoQGaoLB7Ba3/stUWQ5GoKH8cUoYLk4mG8Nn78GSwqHGLNOcqHAvRGIGqwFghdWTyU5YPcMQ+WBU5DKLm2FmIo2/5RpGvyUVkgrMlpPFa0Fg6irNCHBG1XwD80tGttWRJl1SpYIXGgLACDDBWUZR8o8wrFWhOzBu78AZT3l/n9NhO5GkGna9khV1he+MDn/Ad2SOWcEpExq577G9sX3qc6gBXCMk7Yk8TfR/k9JjRrovWPoPIozFHUFGo+vw8KyvtcncMOHjC7Bvq0Upzbh/K7ZQ6AEcQUhLS+6+nWZZJuU+beCSj9TtSoz2OG3hIXozz7dpwAEU+S1/ukKVYD3vL0LEhw6QrUU3dn30ZZ6b2ciMYESUs8rYihvNdgZRLniMZakzo2uxflNyMHErBD1drn7qL8RjeHVVA5VymVO/NGU2aw72kxs8cUFxWVwozpyfegDEkG8DpRrdJ1PYlxi6GsAvBay2dfL4D0JBkIBWV0xgTKux1XdhfADoUC4iKVHp/Z3ZQrr5aZV1nrEa1heTNEhrP8SpkhLC0iHqsUP+cBlMVeLjMvs1ADikSR3voKyi9VRo9zvSwxLZCXymVTGnpYOEdiaJnyosr48aLNRK4ilrPoMInyC44rQUxBjSvE1GtCjt/5+bafhy5LzDkkOPp8Uy49x5AmcYmr6QPL3NbCa2N5tlwGmBbHtDJJ6h5TwFyUFQWeiSuhmPUMA7SMR4YVvLakq2CkFSLKT4+Ji0+j/FSUQQSce6pcTF6v4TLA8sVd5dKuSINwbRUUsDImuLULZS07g6StEzuZpouMlaVYrOFSwXJdpRN4sg6jjL0Gmj0l1641vbMp0/CeIEimK65ViusRYx5Pfty9aRDCcjGtBi5dYipP4Mnhua3QY35IYs+KCsqPOS4GMWUH+7USYuand6DMnM3A1I4i9MR6ZUvlR5nGfNRXKLVuq8CLFjM0zqYeKcC0Jq6Qa7WjSfiACKOswsOGKUC5gPepO0/3Ybz2dnaE7X6iI6YbxB+DsjoXeMJmwHkcrS3Pb0cZzYfazhT4Q6aYKIJz5AadpnjBymAPlqkHOcnbWl5hwBAXebdhOspGHuiscvt4QA9DGQwFdgziXVg0M20e5ftpYF6NqDYioHJiWzkPnnOb8TpgLgOY57c1+NdgBUUHvLa6YZTvKxfusyliwKFKlGW1JB7Aa6t2b3hYyaXYJETyMcygvLVjK1oXaqXL8dooV5jkLZs1dK6nbG3K5D3l/ChYP/WtERNxi+UhUKtFXZnc4if0vMktKFPCPA8iG7xWqJsbot0yBeW7W5iEVVeAymqVzNzdLXfSdfOu6gGtrrI8TIH8XBZSr1zGGoYU1byTRDOIRUNx3VyU72S0gtZ6eplila/K5zZ3T3D1u5vjlkSu5zajDEZMBmy9gwhL7iCJsnKK1qS3DmN3oHx7dJJkTgS6IJ7Ty2nfXiaIthB8Iq+05/Dk26oCuTWTkOetCXGvNMX2ARSS1Ra6/NxtfHJi4tZqvdVqppDYFRAGjNghlGV3kcrQqpJ4bZRvKRMJ3jLc4kfNzVXcn4Ry3aT3R0rHZfnszSxokrgSa+tm0gjK+JHQiU7CDtktwonHUL4pDJKzmKHUd3WiPjRxs558k3VU87IIrSEsbC/CJ2ctT3jhxs7F+i55U84yYZOYIKTYCa2ZkaJ3vFHlTFTE+9XR+gHkKm9qn2w81018rBSKegt/l00oI9EttOnUlYm38OepPC42ytf5yf3XP7BfR3yX/uu/86ivwL/sd47/bP+y145PfuO1/44/hja+JGP+Rbnx9fw7vp7/kD8MRv0NeC3/f7XxJfkffUmu81fN789f+pL8DvsQcctE8o8fAAAAAElFTkSuQmCC";
        private static string CheckedImageData = "iVBORw0KGgoAAAANSUhEUgAAABQAAADICAIAAABnF1YOAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAACRBJREFUaEPtVNlyG7cSRf7/K0VJFC1RHG7DXa6cpRvAULKdm7dbUaoNN06fpTFF56+Pj5/lX/8H8b+uUpW35vIR4M2+eTUB4C0QiUkC0q0Qsp+gAecokeSTHMm3208U7jxvH+7leB9rI5/Fxi3WW4WXY+FlpBnZvdRMPYbJLbxetZEEoTenhCCWiRCTKIjl4y0It4t2+UByf88vlJkmiRNvCbGsJdaroojaTl8r8PaWZJLg5FqxUtNXo0ljvj7Y1YPrZ2W3RRcQfCRfpcH9ev24XT80yAaIcRC6HjRznNzPrCRIpcSuqvEzMSqMcqAS3HOdaPJzUJ8LxjoUk0dqrh1N7hkvqu9KU9CYHItlY6MerFtUX38CfLCOyv52vd0SrM0dJ65V/JkHxCVHnJc7zq1ciMoJ5+XGq+oiUFeCl3AJMqeXD4ovtoRyqg+LCy3EASHCwYRd4TKS2ZsneiMcqXd47iUOESTTL6nhIplwT3P/9LVEyYp1Wq27a76oPs3iqSZWSLC3+LicbyzJznpOEZSk2sSzQerXsbg5UnyWH3hs7G0wR0ZcpKVjAYmV4kkvu+YSzGt6XSG+svwSj6d1ISG28I7eDn2sLYsWol6miU8dA+faJzNO1n/qY5Fw711y7RpCi6vtcLIRQvDE1XgCYa83nxQrKpoanjxPVZharOut4I/siRIKqkkYJVXJDPAiMoI4XD3oyl5NM52SqeSJ5nr87dV8c7rkqjleT6ipRb0ej8294GJqBl7ISzFB98k5HkmwquBP3TOMgKhOxwtGYLO0iGM9BcjkOtYMVCN5NvYdTrGMuzpkck3IaQTWPCUfKIbmgIaVuxB0SUZaDb8C99rsoGk8G3l5N+Eb1piiClB2sPfpJgVcJ5C6Fznc9HAtpkrJkHad9FRWX3GIdOKOPf6iv7Mu5I1wOqMZxwvPw1lIVt9zCv6Z0xHJFIAtgcVxiuGy3gQyOQKNyWSPZ51uvAUR8KpX4NrLqkIn7GyN2RO7ziIzki9xxqbF/jLua89m3++FaVzPxbz9/tIz2MtCDWuPWDLzXQIptjIqefvQSKkKZtcUD1jMb2VNVX5BG8+dOJSn3uI3/Q5r7/dgS7A779zsz7udVzhVEFRxGoJr2e1O1IANMXsz2MjCvqcYEQwOGopFVVkfRtHHOsLF6cW+Z0U+XVLcpkZaIVm8rSCe561D7sTb5EzFoYGYMru4UQ9w2/emqYoHnezY2NaY0BulNcUqaYTyqrQ4MWq9mDTiCfFxuzltzKhGaDbB68DjZluZ7CMZHVw2GxjRhSSI8+o0EtgwzNcCAYuQxBmeRrILAhxDDGv0EAuikmny0lntwlSvc1LUKZMnaM/4Xf9JvA72WnY8jSTuxtPiv3wPQTc2uF6zKFOz3hxcIV6vDx6rYbFXoNgSuLcLHSEOyLPGqNTEbRp6N2U9RJRnw/ow6FwP5vUag2kxHAt5VQA2xrbjyX5Akz0b6ZVxKMOAnLhHssTAdWYZySuZA8WyqSQ2HEwqCd6ojiRWre4EXyDjnWmIV6vD0BeUuFq/4omre+nlsuLa47AaYwxGaohEYUo2TtHQj/IaCy4qoTpZJrHhVXiOYgVOIT6s3sfV++G9c0lqFbQAjQKXOGRj6OHVI+/B1lTkdzJR5R2zuBze1VjJvittV5FgloA6djUOMUP2tY+pjJCMvzBz3Qd+hTRaipcULzvxsvfi1BkT97Jcju9SYrBcQq8iiCtHcvFJghAzR4qj4Go2K8GgjhRA3wjsIa7sXtMcg0Cll6q0fYjfwmK/fNu3HuAb2W/L8Y3NyJEQnWPBnYM3DtTkOO2Iq8dUFrqqKYZiIGW4iNGUy121ruRInlrsrI+zc0yERqiajHtAGvTXu5F8X0kur8Hbvb0a3QN51cyMVyK0Q2NCpSF5x9krTmnYyEK9S2Jb6CTIjOIQ2VPsCk3XJJ5MLULx/17cC1Vef8jsBy8/fKZdbTx19VMkbzETtM1BbYSnr3ucpuEsvBDaMpblhqdqy8B2ze2IbIsZlaoeyTqhZJnARr30AileNP12YXHY2bQ/Q0x8QfF2segFHMNOjjoXcIzwH4tAHFCgXCzAAMq7jeJEU0HijSOVxUB58u6GaX1fR0qO0WJXmqYK7pqmTMcklJfoNvCL/sUNkUm93CN+M9kvL6LiZLPBSVAW9PLUlS4l2KBqjFMaNF2Opy8br1YXxNobCpRmgRAkGxfCq3wJVnxTppAZE1IviN4Lvmwhtpn85puX+XY+R7OdZ0JPmJMT1iAUknynshkBZ1VwzmvPwchiklhaQT3trJQLFuFeRIjHtDRltXCaZR1YA2pT5vO1Lj5r3V2TMLWDmILnkEHTZAE+T02fg4NpwZ9Uyh7U57WQNCIbHF9ZnMqxiE2BND4Tkddz4NSjJ5MEnhDLGAzy7GJBgtRwZITurvm6aJD3sIiExCO8u4bkTrx5+oVXrtbHrMuTYuN8Wj+jgDwBudvIsk0SOIV480RqWLJ3GaEX1skAjWTNKqZ2geLlOLeYcmK7odDmaWgWNZmgcHtJMKHVZKFhkY3FCYayQ55i7YQew+IRGvZZ6h/j2jLK42NThsYWFj8Oj4+QDS6APNOoVBQCG4EdJFzJzljiaSFmkTdIPCVTFGc4eY3lg1CZ5GttsVkUaMOkZmOC7LwaX7Gm2FGuXOGz/gtCmc1COfs6LZ5zv8tsAN/Jw+Osi+p6OoIHpCekhGLMQHLVK9kSBJ69CY4sNO4Xdg41K5RJ0WRGlRQOGAIe2FrSaWFKMFaL/Vd+xWy2wto5zmVErYy0Ezu/DqaIXOFry3jGJaMJY65Tp/5sSeCyTKaskeq4UnvNMHtQjMO65F7Wxg8gPZDHxhV6crT2A2esaIaHtmSEOC3xWNZrDw/wkzLO7nkQKJaOpNUVkDwVeD0+QdS6apg6Qw/JDwbIC8dAV7zNJ3epS7EPBHjhoJbfL4a/UPS9WC+3pNwZx8fzLip/J20h02i4KZIbL9j9Ll/38Tmma/9Z1r3x/s3f4slP4KvP8V/72u/8bf/xq/yG8C3+/lf1x9/P94/kv/0j4f9l/ljfP5J/8JH6r/j9wb4/2K//VcW/ue8fyf/Nj+RvvfdzTSmiV6EAAAAASUVORK5CYII=";
        /// <summary>
        /// Created in Initialize with this provider as its owner and exposed read-only through
        /// Images.
        /// </summary>
        private ImageCollection images;

        /// <summary>
        /// Raised by OnShowing just before a hint opens; handlers may set Cancel or change Content.
        /// </summary>
        internal event LayoutEventHandler Showing;
        /// <summary>
        /// Raised through OnHintChanged.
        /// </summary>
        internal event ItemEventHandler HintChanged;

        /// <summary>
        /// The popup must exist before any property forwards to it, so both constructors run
        /// Initialize first.
        /// </summary>
        public HoverHintProvider()
        {
            this.Initialize();
        }

        /// <summary>
        /// Adding to the container ties this component's disposal to the container's.
        /// </summary>
        public HoverHintProvider(IContainer container)
        {
            this.Initialize();
            container.Add(this);
        }

        /// <summary>
        /// The popup is created before AnimationStyle and ColorScheme are assigned, because both
        /// setters write straight into it and would throw on a null popup.
        /// </summary>
        private void Initialize()
        {
            this.images = new ImageCollection(this);
            this.popup = new FadePopup(this);
            this.AnimationStyle = ViewMode.Edit;
            this.ColorScheme = ItemState.Hover;
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        protected internal virtual void OnHintChanged(HintChangedEventArgs e)
        {
            if (this.HintChanged != null)
            {
                this.HintChanged(this, e);
            }
        }

        /// <summary>
        /// Shows text at an explicit point, bypassing the enabled, mouse-over and context-menu
        /// checks (force is true). Any existing hint is closed first, which also nulls
        /// currentControl, so the new control is recorded afterwards. Nothing happens after
        /// disposal (popup is null) or for a null control.
        /// </summary>
        public void Show(string text, Control control, Point location, int duration)
        {
            if ((this.popup != null) && (control != null))
            {
                this.CloseHint();
                this.currentControl = control;
                // A duration of zero or less arms no timer; the convenience overloads pass -1 for
                // that case.
                if (duration > 0)
                {
                    if (this.autoHideTimer == null)
                    {
                        this.autoHideTimer = new Timer();
                        this.autoHideTimer.Tick += new EventHandler(this.OnAutoHideTimerTick);
                    }
                    // Turning the timer off before setting the interval and back on restarts the
                    // countdown, so a second Show call gets its full duration.
                    this.autoHideTimer.Enabled = false;
                    this.autoHideTimer.Interval = duration;
                    this.autoHideTimer.Enabled = true;
                }
                // The location is in the control's client coordinates and is converted to screen
                // coordinates here.
                this.ShowHintAt(text, control.PointToScreen(location), true);
            }
        }

        /// <summary>
        /// Centres the hint on the control. For example, a 200x50 control gives (100, 25) in client
        /// coordinates.
        /// </summary>
        public void Show(string text, Control control, int duration)
        {
            Point loc = new Point(control.Width / 2, control.Height / 2);
            this.Show(text, control, loc, duration);
        }

        /// <summary>
        /// Centred like the overload above, but -1 means no auto-hide timer is armed.
        /// </summary>
        public void Show(string text, Control control)
        {
            Point loc = new Point(control.Width / 2, control.Height / 2);
            this.Show(text, control, loc, -1);
        }

        /// <summary>
        /// Packs x and y into a Point and forwards the duration unchanged.
        /// </summary>
        public void Show(string text, Control control, int x, int y, int duration)
        {
            this.Show(text, control, new Point(x, y), duration);
        }

        /// <summary>
        /// Uses the given client point with no auto-hide timer.
        /// </summary>
        public void Show(string text, Control control, Point location)
        {
            this.Show(text, control, location, -1);
        }

        public void Show(string text, Control control, int x, int y)
        {
            this.Show(text, control, new Point(x, y), -1);
        }

        /// <summary>
        /// Lets Showing subscribers see and alter the PopupEventArgs before the popup is shown.
        /// </summary>
        protected void OnShowing(PopupEventArgs e)
        {
            if (this.Showing != null)
            {
                this.Showing(this, e);
            }
        }

        /// <summary>
        /// Hover is first mapped through the current visual style color scheme name: Metallic gives
        /// Pressed, NormalColor gives Focused, HomeStead gives Disabled, and any other name gives
        /// Normal. The state then selects one of the five encoded images. Normal, and any state
        /// without a case, returns null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Image GetSchemeImage(ItemState state)
        {
            if (state == ItemState.Hover)
            {
                switch (VisualStyleInformation.ColorScheme)
                {
                    case "Metallic":
                        state = ItemState.Pressed;
                        break;

                    case "NormalColor":
                        state = ItemState.Focused;
                        break;

                    case "HomeStead":
                        state = ItemState.Disabled;
                        break;

                    default:
                        state = ItemState.Normal;
                        break;
                }
            }
            switch (state)
            {
                case ItemState.Focused:
                    return ResourceLoader.DecodeImage(FocusedImageData);

                case ItemState.Pressed:
                    return ResourceLoader.DecodeImage(PressedImageData);

                case ItemState.Disabled:
                    return ResourceLoader.DecodeImage(DisabledImageData);

                case ItemState.Selected:
                    return ResourceLoader.DecodeImage(SelectedImageData);

                case ItemState.Checked:
                    return ResourceLoader.DecodeImage(CheckedImageData);
            }
            return null;
        }

        /// <summary>
        /// Any key press in a hooked control closes a visible hint.
        /// </summary>
        private void OnControlKeyDown(object sender, KeyEventArgs e)
        {
            if ((this.popup != null) && this.popup.IsShowing)
            {
                this.CloseHint();
            }
        }

        /// <summary>
        /// A mouse press closes a visible hint, so the hint does not cover whatever the click
        /// opens.
        /// </summary>
        private void OnControlMouseDown(object sender, MouseEventArgs e)
        {
            if ((this.popup != null) && this.popup.IsShowing)
            {
                this.CloseHint();
            }
        }

        /// <summary>
        /// Closes the hint when the owner form loses activation, unless ShowWithoutFocus allows
        /// hints without focus.
        /// </summary>
        private void OnFormDeactivate(object sender, EventArgs e)
        {
            if ((this.popup != null) && (this.popup.IsShowing && !this.showWithoutFocus))
            {
                this.CloseHint();
            }
        }

        /// <summary>
        /// A non-empty hint registers or updates the control. A null or empty hint unregisters it.
        /// Handlers go on the control and its direct children only; deeper descendants are picked
        /// up later through ControlAdded. In design mode the text is stored but no handlers are
        /// attached.
        /// </summary>
        public void SetHint(Control control, string hint)
        {
            if ((hint != null) && (hint.Length > 0))
            {
                if (!this.hints.ContainsKey(control) && !this.DesignMode)
                {
                    this.AttachHandlers(control);
                    foreach (Control child in control.Controls)
                    {
                        this.AttachHandlers(child);
                    }
                }
                // Overwriting an existing key just changes the text; the handlers attached the
                // first time stay in place.
                this.hints[control] = hint;
            }
            else if (this.hints.ContainsKey(control))
            {
                if (!this.DesignMode)
                {
                    this.DetachHandlers(control);
                    foreach (Control child in control.Controls)
                    {
                        this.DetachHandlers(child);
                    }
                }
                // Removing an unknown control is a no-op, because this branch runs only when the
                // key exists.
                this.hints.Remove(control);
            }
            // If the pointer is already over the control, a MouseEnter is simulated so the hint
            // starts tracking without the mouse having to leave and come back. IsMouseOver returns
            // false in design mode, so this never fires there.
            if ((control != this.currentControl) && control.IsHandleCreated && !control.IsDisposed && this.IsMouseOver(control))
            {
                this.OnControlMouseEnter(control, EventArgs.Empty);
            }
            // Refreshes a visible hint for the current control. If the hint was just removed, the
            // hashtable lookup yields null and ShowHintAt closes the popup instead.
            if ((control == this.currentControl) && this.popup.IsShowing)
            {
                this.hoverStart = DateTime.Now;
                this.ShowCurrentHint();
            }
        }

        /// <summary>
        /// Turning hints off closes any visible or pending hint. Turning them back on shows nothing
        /// until the next MouseEnter.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                if (this.enabled != value)
                {
                    this.enabled = value;
                    if (!this.enabled)
                    {
                        this.CloseHint();
                    }
                }
            }
        }

        /// <summary>
        /// Setting ShowDelay also rescales the other delays. For example, 1000 gives AutoHideDelay
        /// 10000, ReshowDelay 1000 and TrackingDelay 200 (integer division, so 3 gives 0).
        /// Assigning the current value does nothing and leaves separately tuned delays untouched. A
        /// negative value throws before anything changes.
        /// </summary>
        public int ShowDelay
        {
            get
            {
                return this.showDelay;
            }
            set
            {
                if (this.showDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(NegativeDelayMessage);
                    }
                    this.showDelay = value;
                    this.AutoHideDelay = 10 * value;
                    this.ReshowDelay = value;
                    this.TrackingDelay = value / 5;
                }
            }
        }

        /// <summary>
        /// Milliseconds a showing hint may go without mouse movement before a timer tick closes it.
        /// </summary>
        public int AutoHideDelay
        {
            get
            {
                return this.autoHideDelay;
            }
            set
            {
                if (this.autoHideDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(NegativeDelayMessage);
                    }
                    this.autoHideDelay = value;
                }
            }
        }

        /// <summary>
        /// Read in OnControlMouseEnter and OnFormDeactivate.
        /// </summary>
        public bool ShowWithoutFocus
        {
            get
            {
                return this.showWithoutFocus;
            }
            set
            {
                this.showWithoutFocus = value;
            }
        }

        /// <summary>
        /// Milliseconds from hoverStart before the hint shows, when the previous close is at least
        /// TrackingDelay old.
        /// </summary>
        public int ReshowDelay
        {
            get
            {
                return this.reshowDelay;
            }
            set
            {
                if (this.reshowDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(NegativeDelayMessage);
                    }
                    this.reshowDelay = value;
                }
            }
        }

        /// <summary>
        /// Both a wait and a threshold on time since the last close; see OnTimerTick.
        /// </summary>
        public int TrackingDelay
        {
            get
            {
                return this.trackingDelay;
            }
            set
            {
                if (this.trackingDelay != value)
                {
                    if (value < 0)
                    {
                        throw new ArgumentException(NegativeDelayMessage);
                    }
                    this.trackingDelay = value;
                }
            }
        }

        /// <summary>
        /// RemoveAllHints runs first because SetHint reads popup.IsShowing and would fail once the
        /// popup is nulled. Afterwards the popup and timers are disposed and set to null, and the
        /// null checks in the handlers make any late calls return early.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.RemoveAllHints();
                if (this.popup != null)
                {
                    this.popup.Dispose();
                    this.popup = null;
                }
                if (this.trackTimer != null)
                {
                    this.trackTimer.Dispose();
                    this.trackTimer = null;
                }
                if (this.autoHideTimer != null)
                {
                    this.autoHideTimer.Dispose();
                    this.autoHideTimer = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Yields an item only for the private ToolStripItemHost wrapper; any other control gives
        /// null.
        /// </summary>
        internal static ToolStripItem GetToolStripItem(Control control)
        {
            ToolStripItemHost host = control as ToolStripItemHost;
            if (host == null)
            {
                return null;
            }
            return host.GetItem();
        }

        /// <summary>
        /// Returns an empty string, never null, for a control that has no hint.
        /// </summary>
        public string GetHint(Control control)
        {
            if (this.hints.ContainsKey(control))
            {
                return (string) this.hints[control];
            }
            return string.Empty;
        }

        /// <summary>
        /// BackColor, ForeColor and Font read and write the popup directly, so they need the popup
        /// to exist (not after Dispose).
        /// </summary>
        public Color BackColor
        {
            get
            {
                return this.popup.BackColor;
            }
            set
            {
                this.popup.BackColor = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return this.popup.ForeColor;
            }
            set
            {
                this.popup.ForeColor = value;
            }
        }

        public Font Font
        {
            get
            {
                return this.popup.Font;
            }
            set
            {
                this.popup.Font = value;
            }
        }

        /// <summary>
        /// Reads and writes the popup's DropShadow. A different value closes any visible hint
        /// before the popup is changed.
        /// </summary>
        public bool RoundedCorners
        {
            get
            {
                return this.popup.DropShadow;
            }
            set
            {
                if (this.popup.DropShadow != value)
                {
                    this.CloseHint();
                    this.popup.DropShadow = value;
                }
            }
        }

        /// <summary>
        /// Reads and writes the popup's ShowBorder without closing the hint.
        /// </summary>
        public bool ShowShadow
        {
            get
            {
                return this.popup.ShowBorder;
            }
            set
            {
                this.popup.ShowBorder = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return this.popup.BorderColor;
            }
            set
            {
                this.popup.BorderColor = value;
            }
        }

        /// <summary>
        /// Forwards to the popup's PopupBackgroundImage.
        /// </summary>
        public Image PopupImage
        {
            get
            {
                return this.popup.PopupBackgroundImage;
            }
            set
            {
                this.popup.PopupBackgroundImage = value;
            }
        }

        /// <summary>
        /// Forwards to the popup's Placement; Initialize sets it to ViewMode.Edit.
        /// </summary>
        public ViewMode AnimationStyle
        {
            get
            {
                return this.popup.Placement;
            }
            set
            {
                this.popup.Placement = value;
            }
        }

        /// <summary>
        /// Reads and writes the popup's ShowArrow flag; a different value closes the hint first.
        /// </summary>
        public bool IsShowing
        {
            get
            {
                return this.popup.ShowArrow;
            }
            set
            {
                if (this.popup.ShowArrow != value)
                {
                    this.CloseHint();
                    this.popup.ShowArrow = value;
                }
            }
        }

        /// <summary>
        /// Reads and writes the popup's RoundedCorners; a different value closes the hint first.
        /// </summary>
        public bool Transparent
        {
            get
            {
                return this.popup.RoundedCorners;
            }
            set
            {
                if (this.popup.RoundedCorners != value)
                {
                    this.CloseHint();
                    this.popup.RoundedCorners = value;
                }
            }
        }

        /// <summary>
        /// The comparison goes through this property's own getter, so it checks the popup's
        /// HideMnemonics before closing the hint and writing the new value.
        /// </summary>
        public bool ShowArrow
        {
            get
            {
                return this.popup.HideMnemonics;
            }
            set
            {
                if (this.ShowArrow != value)
                {
                    this.CloseHint();
                    this.popup.HideMnemonics = value;
                }
            }
        }

        /// <summary>
        /// Forwards to the popup's Animated flag.
        /// </summary>
        public bool Modal
        {
            get
            {
                return this.popup.Animated;
            }
            set
            {
                this.popup.Animated = value;
            }
        }

        public ImageCollection Images
        {
            get
            {
                return this.images;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ValidateLicense()
        {
            C1.Util.Licensing.d.c(this);
        }

        /// <summary>
        /// Forwards to the popup's BackgroundSource; Initialize sets it to ItemState.Hover.
        /// </summary>
        public ItemState ColorScheme
        {
            get
            {
                return this.popup.BackgroundSource;
            }
            set
            {
                this.popup.BackgroundSource = value;
            }
        }

        /// <summary>
        /// BorderWidth, Opacity and AutoSize forward to the popup's MaxTextWidth, TargetOpacity and
        /// HitTestEnabled respectively.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                return this.popup.MaxTextWidth;
            }
            set
            {
                this.popup.MaxTextWidth = value;
            }
        }

        public double Opacity
        {
            get
            {
                return this.popup.TargetOpacity;
            }
            set
            {
                this.popup.TargetOpacity = value;
            }
        }

        public bool AutoSize
        {
            get
            {
                return this.popup.HitTestEnabled;
            }
            set
            {
                this.popup.HitTestEnabled = value;
            }
        }

        /// <summary>
        /// Finds the window a hint belongs to, used for the focus check and the owner form. A
        /// ContextMenuStrip is replaced by its SourceControl. An item wrapper resolves through its
        /// owner chain to a Form. Other controls use TopLevelControl. If that is null, for example
        /// for a control not yet placed on a form, the Parent chain is climbed to its root. A null
        /// control gives null.
        /// </summary>
        private Control GetTopLevel(Control control)
        {
            if (control is ContextMenuStrip)
            {
                control = ((ContextMenuStrip) control).SourceControl;
            }
            ToolStripItemHost host = control as ToolStripItemHost;
            Control topLevel;
            if (host != null)
            {
                topLevel = host.GetHostControl();
            }
            else
            {
                topLevel = (control != null) ? control.TopLevelControl : null;
            }
            if (topLevel == null)
            {
                topLevel = control;
                while ((topLevel != null) && (topLevel.Parent != null))
                {
                    topLevel = topLevel.Parent;
                }
            }
            return topLevel;
        }

        /// <summary>
        /// The sender may be a child that only received handlers. Its parents are walked to the
        /// first control registered in hints, so a hint on a panel also shows over the panel's
        /// children.
        /// </summary>
        private void OnControlMouseEnter(object sender, EventArgs e)
        {
            if (!this.hints.Contains(sender))
            {
                for (Control control = (Control) sender; control != null; control = control.Parent)
                {
                    if (this.hints.Contains(control))
                    {
                        sender = control;
                        break;
                    }
                }
            }
            // Entering a different control ends the old hint and clears lastHidePosition. The
            // position check below therefore only applies when the sender resolves to the control
            // that is already current, such as moving onto one of its children.
            if (sender != this.currentControl)
            {
                this.CloseHint();
                this.currentControl = null;
                this.lastHidePosition = Point.Empty;
            }
            // Stops an immediate reshow when the pointer has not moved since the hint closed.
            if (this.enabled && (Control.MousePosition != this.lastHidePosition))
            {
                Control target = sender as Control;
                if ((target != null) && this.hints.ContainsKey(target))
                {
                    Control topLevel = this.GetTopLevel(target);
                    // Requires focus somewhere inside the top-level window unless ShowWithoutFocus
                    // is set.
                    if ((topLevel != null) && (topLevel.ContainsFocus || this.showWithoutFocus))
                    {
                        this.currentControl = target;
                        this.hoverStart = DateTime.Now;
                        if (this.trackTimer == null)
                        {
                            this.trackTimer = new Timer();
                            this.trackTimer.Interval = 10;
                            this.trackTimer.Tick += new EventHandler(this.OnTimerTick);
                        }
                        // Disabling and re-enabling restarts the 10 ms tick cleanly when tracking
                        // was already running.
                        this.trackTimer.Enabled = false;
                        this.trackTimer.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs every 10 ms while tracking. A showing hint is closed if the pointer left the
        /// control or if autoHideDelay has passed since lastActivity. Otherwise a pending hint
        /// opens once its delay has passed since hoverStart.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (this.popup != null)
            {
                if (this.popup.IsShowing)
                {
                    this.CheckMouseInside();
                    // CheckMouseInside may have closed the popup; the tracking timer is then
                    // already stopped, so the tick ends here.
                    if (!this.popup.IsShowing)
                    {
                        return;
                    }
                }
                if (this.popup.IsShowing)
                {
                    if (DateTime.Now.Subtract(this.lastActivity).TotalMilliseconds >= this.autoHideDelay)
                    {
                        this.CloseHint();
                        return;
                    }
                }
                if ((this.currentControl != null) && !this.popup.IsShowing)
                {
                    // With defaults (tracking 100, reshow 500): 40 ms after a close the limit is
                    // 100 ms. Once 100 ms have passed since the close, it becomes 500 ms. On the
                    // very first hover lastHide is MinValue, so it is 500 ms.
                    int delay = DateTime.Now.Subtract(this.lastHide).TotalMilliseconds >= this.trackingDelay ? this.reshowDelay : this.trackingDelay;
                    if (DateTime.Now.Subtract(this.hoverStart).TotalMilliseconds >= delay)
                    {
                        this.ShowCurrentHint();
                    }
                }
            }
        }

        /// <summary>
        /// A missing hashtable key yields null, which makes ShowHintAt close the popup instead of
        /// showing it.
        /// </summary>
        private void ShowCurrentHint()
        {
            string text = (this.currentControl != null) ? ((string) this.hints[this.currentControl]) : null;
            this.ShowHintAt(text, OffScreenPoint, false);
        }

        /// <summary>
        /// With force false (hover path), a hint opens only if hints are enabled, a current control
        /// with text exists, the pointer is over it, and neither of its context menus names it as
        /// SourceControl. Each failed check closes the hint. In design mode nothing happens.
        /// </summary>
        private void ShowHintAt(string text, Point location, bool force)
        {
            if (!this.DesignMode)
            {
                if (!force)
                {
                    if (!this.enabled || ((this.currentControl == null) || (text == null)))
                    {
                        this.CloseHint();
                        return;
                    }
                    if (!this.IsMouseOver(this.currentControl))
                    {
                        this.CloseHint();
                        return;
                    }
                    if (((this.currentControl.ContextMenu != null) && (this.currentControl.ContextMenu.SourceControl == this.currentControl)) || ((this.currentControl.ContextMenuStrip != null) && (this.currentControl.ContextMenuStrip.SourceControl == this.currentControl)))
                    {
                        this.CloseHint();
                        return;
                    }
                }
                // The owner-form subscriptions move before the text is checked, so forced shows
                // also close when their form deactivates or closes. The form can be null when the
                // top level is not a Form.
                Form form = this.GetTopLevel(this.currentControl) as Form;
                if (form != this.ownerForm)
                {
                    if (this.ownerForm != null)
                    {
                        this.ownerForm.Deactivate -= new EventHandler(this.OnFormDeactivate);
                        this.ownerForm.FormClosed -= new FormClosedEventHandler(this.OnFormClosed);
                    }
                    this.ownerForm = form;
                    if (this.ownerForm != null)
                    {
                        this.ownerForm.Deactivate += new EventHandler(this.OnFormDeactivate);
                        this.ownerForm.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
                    }
                }
                // Text that is empty after trimming skips the whole block below and leaves the
                // popup as it is.
                if (text != null)
                {
                    text = text.Trim();
                }
                if (!string.IsNullOrEmpty(text))
                {
                    PopupEventArgs e = new PopupEventArgs(form, this.currentControl, location, text);
                    this.OnShowing(e);
                    // A cancelled event or emptied content falls through to CloseHint, which also
                    // clears the control a forced Show recorded.
                    if (!e.Cancel && !string.IsNullOrEmpty(e.Content))
                    {
                        // A Showing handler may have called Hide, which nulls currentControl; in
                        // that case a hover hint is not opened.
                        if (force || (this.currentControl != null))
                        {
                            this.popup.AnchorPoint = e.GetRawLocation();
                            this.popup.Text = e.Content;
                            this.popup.ShowPopup(true);
                            // Starts the auto-hide countdown from the moment the popup appears.
                            this.lastActivity = DateTime.Now;
                            return;
                        }
                    }
                    this.CloseHint();
                }
            }
        }

        /// <summary>
        /// Closes a showing hint once the pointer is outside the current control's screen bounds.
        /// </summary>
        private void CheckMouseInside()
        {
            if ((this.currentControl != null) && (this.popup.IsShowing && !this.IsMouseOver(this.currentControl)))
            {
                this.CloseHint();
            }
        }

        /// <summary>
        /// Controls added later to a hooked control get the same handlers, so hovering them
        /// resolves up to the hinted ancestor.
        /// </summary>
        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.AttachHandlers(e.Control);
        }

        /// <summary>
        /// ControlAdded and ControlRemoved are hooked too, so the handlers follow controls that are
        /// added to or removed from hooked containers.
        /// </summary>
        private void AttachHandlers(Control control)
        {
            control.MouseEnter += new EventHandler(this.OnControlMouseEnter);
            control.MouseMove += new MouseEventHandler(this.OnControlMouseMove);
            control.MouseDown += new MouseEventHandler(this.OnControlMouseDown);
            control.KeyDown += new KeyEventHandler(this.OnControlKeyDown);
            control.ControlAdded += new ControlEventHandler(this.OnControlAdded);
            control.ControlRemoved += new ControlEventHandler(this.OnControlRemoved);
        }

        /// <summary>
        /// Mouse movement refreshes the auto-hide clock and closes the hint if the pointer is no
        /// longer over the current control.
        /// </summary>
        private void OnControlMouseMove(object sender, MouseEventArgs e)
        {
            this.lastActivity = DateTime.Now;
            this.CheckMouseInside();
        }

        /// <summary>
        /// Lets the designer offer the Hint extender property on any Control.
        /// </summary>
        bool IExtenderProvider.CanExtend(object extendee)
        {
            return (extendee is Control);
        }

        /// <summary>
        /// Removing a control from a hooked container also unhooks it.
        /// </summary>
        private void OnControlRemoved(object sender, ControlEventArgs e)
        {
            this.DetachHandlers(e.Control);
        }

        /// <summary>
        /// A closing owner form always closes the hint.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            this.CloseHint();
        }

        /// <summary>
        /// Used as a one-shot: the timer disables itself before closing the hint.
        /// </summary>
        private void OnAutoHideTimerTick(object sender, EventArgs e)
        {
            this.autoHideTimer.Enabled = false;
            this.CloseHint();
        }

        /// <summary>
        /// False for disposed controls and in design mode. An item wrapper uses the item's Bounds,
        /// which are in the owning ToolStrip's coordinates, converted to screen. An item that is
        /// disposed or has no owner counts as not under the mouse. Other controls use their client
        /// rectangle in screen coordinates.
        /// </summary>
        private bool IsMouseOver(Control control)
        {
            if (control.IsDisposed)
            {
                return false;
            }
            if (this.DesignMode)
            {
                return false;
            }
            Rectangle empty = Rectangle.Empty;
            ToolStripItem item = GetToolStripItem(control);
            if (item != null)
            {
                if (item.IsDisposed || (item.Owner == null))
                {
                    return false;
                }
                empty = item.Bounds;
                empty = item.Owner.RectangleToScreen(empty);
            }
            else
            {
                empty = new Rectangle(Point.Empty, control.Size);
                empty = control.RectangleToScreen(empty);
            }
            // Rectangle.Contains excludes the right and bottom edges. For a control at (100,200)
            // sized 50x20, (149,219) is inside and (150,200) is not.
            return empty.Contains(Control.MousePosition);
        }

        /// <summary>
        /// True while the hint window shows under the mouse pointer.
        /// </summary>
        internal bool IsMouseOverHint()
        {
            // Compares the popup's Bounds with the screen mouse position; after disposal the popup
            // is null, so this returns false.
            return (this.popup != null) && this.popup.IsShowing && this.popup.Bounds.Contains(Control.MousePosition);
        }

        /// <summary>
        /// Always clears currentControl and stops tracking, even when nothing is shown. lastHide
        /// and lastHidePosition are recorded only when a popup was actually visible, so the reshow
        /// rules only react to real closes.
        /// </summary>
        private void CloseHint()
        {
            this.currentControl = null;
            if ((this.trackTimer != null) && this.trackTimer.Enabled)
            {
                this.trackTimer.Enabled = false;
            }
            if ((this.popup != null) && this.popup.IsShowing)
            {
                this.popup.ShowPopup(false);
                this.lastHide = DateTime.Now;
                this.lastHidePosition = Control.MousePosition;
            }
        }

        /// <summary>
        /// Public entry to CloseHint.
        /// </summary>
        public void Hide()
        {
            this.CloseHint();
        }

        /// <summary>
        /// Mirrors AttachHandlers. Removing a delegate that was never added leaves the event
        /// unchanged.
        /// </summary>
        private void DetachHandlers(Control control)
        {
            control.MouseEnter -= new EventHandler(this.OnControlMouseEnter);
            control.MouseMove -= new MouseEventHandler(this.OnControlMouseMove);
            control.MouseDown -= new MouseEventHandler(this.OnControlMouseDown);
            control.KeyDown -= new KeyEventHandler(this.OnControlKeyDown);
            control.ControlAdded -= new ControlEventHandler(this.OnControlAdded);
            control.ControlRemoved -= new ControlEventHandler(this.OnControlRemoved);
        }

        /// <summary>
        /// The keys are copied first because SetHint with null removes entries, and changing the
        /// hashtable while enumerating Keys would throw. Each control is also unhooked along the
        /// way.
        /// </summary>
        public void RemoveAllHints()
        {
            this.CloseHint();
            Control[] array = new Control[this.hints.Count];
            this.hints.Keys.CopyTo(array, 0);
            foreach (Control control in array)
            {
                this.SetHint(control, null);
            }
        }

        /// <summary>
        /// Compares by reference; it has no effect when another control's hint is current.
        /// </summary>
        public void HideForControl(Control control)
        {
            if (this.currentControl == control)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Wraps a ToolStripItem in a Control so it can serve as a hint key. The item's mouse
        /// enter, move and down events are re-raised as this control's own events, so the handlers
        /// attached by AttachHandlers react to the item.
        /// </summary>
        private class ToolStripItemHost : Control
        {
            private ToolStripItem item;

            /// <summary>
            /// Expects item.Owner to be set, because SyncBounds dereferences it right away.
            /// </summary>
            public ToolStripItemHost(ToolStripItem item)
            {
                this.item = item;
                this.item.MouseEnter += new EventHandler(this.OnItemMouseEnter);
                this.item.MouseMove += new MouseEventHandler(this.OnItemMouseMove);
                this.item.MouseDown += new MouseEventHandler(this.OnItemMouseDown);
                this.SyncBounds();
            }

            /// <summary>
            /// Bounds are resynced before MouseEnter is raised, so placement sees where the item is
            /// now.
            /// </summary>
            private void OnItemMouseEnter(object sender, EventArgs e)
            {
                this.SyncBounds();
                base.OnMouseEnter(e);
            }

            /// <summary>
            /// Re-raising MouseMove keeps lastActivity fresh while the pointer moves over the item.
            /// </summary>
            private void OnItemMouseMove(object sender, MouseEventArgs e)
            {
                base.OnMouseMove(e);
            }

            /// <summary>
            /// Re-raising MouseDown lets a click on the item close the hint.
            /// </summary>
            private void OnItemMouseDown(object sender, MouseEventArgs e)
            {
                base.OnMouseDown(e);
            }

            /// <summary>
            /// Converts the item's bounds to screen coordinates, then shifts them by this control's
            /// own screen origin. For example, an item at screen (300,40,80,22) with the host's
            /// origin at (300,40) gives bounds (0,0,80,22).
            /// </summary>
            private void SyncBounds()
            {
                Rectangle bounds = this.item.Owner.RectangleToScreen(this.item.Bounds);
                Point point = base.PointToScreen(Point.Empty);
                bounds.Offset(-point.X, -point.Y);
                base.Bounds = bounds;
            }

            /// <summary>
            /// Climbs OwnerItem links to the root item, for example from a drop-down entry to its
            /// top menu item. It then takes that item's ToolStrip, swaps a ContextMenuStrip for its
            /// SourceControl, and walks Parent up to the first Form. It returns null if no Form is
            /// found.
            /// </summary>
            public Control GetHostControl()
            {
                ToolStripItem ownerItem = this.item;
                while (ownerItem.OwnerItem != null)
                {
                    ownerItem = ownerItem.OwnerItem;
                }
                Control owner = ownerItem.Owner;
                if (owner is ContextMenuStrip)
                {
                    owner = ((ContextMenuStrip) owner).SourceControl;
                }
                while ((owner != null) && !(owner is Form))
                {
                    owner = owner.Parent;
                }
                return owner;
            }

            /// <summary>
            /// Returns the wrapped item, which GetToolStripItem uses for bounds checks.
            /// </summary>
            internal ToolStripItem GetItem()
            {
                return this.item;
            }
        }
    }
}
