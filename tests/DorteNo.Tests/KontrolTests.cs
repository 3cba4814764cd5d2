/*
 * Tests for the custom WinForms controls in DorteNo.Controls, covering value clamping, content
 * scrolling, layout geometry, focus tracking, painting and text helpers. Each test runs its body
 * through Arayuz.Ac, which gets a newly built form, or through Arayuz.Calistir. Painting is
 * checked by rendering a control into a bitmap with Ciz and sampling single pixels. Hover is
 * simulated by calling the protected OnMouseEnter through reflection.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorteNo.Controls;
using Xunit;

namespace DorteNo.Tests
{
    public class KontrolTests
    {
        /// <summary>
        /// Renders the whole control at its current size into a new bitmap, which the caller owns.
        /// </summary>
        private static Bitmap Ciz(Control kontrol)
        {
            var resim = new Bitmap(kontrol.Width, kontrol.Height);
            kontrol.DrawToBitmap(resim, new Rectangle(Point.Empty, kontrol.Size));
            return resim;
        }

        private static void FareGirdi(Control kontrol)
        {
            // OnMouseEnter is protected, so it is invoked through reflection to run the control's
            // hover handling without a real mouse.
            typeof(Control).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(kontrol, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void DarkScrollBar_DegerSinirdaKalirTiklamaSayfaKaydirir()
        {
            Arayuz.Ac(() => new Form(), f =>
            {
                var cubuk = new DarkScrollBar { Height = 200, Maximum = 100, LargeChange = 10 };
                int kaydirma = 0;
                cubuk.Scroll += delegate { kaydirma++; };
                f.Controls.Add(cubuk);

                // Value is clamped to the range 0 to Maximum minus LargeChange: 100 - 10 = 90
                // here, then 40 - 10 = 30 after Maximum drops, then 40 - 35 = 5 after LargeChange
                // grows.
                cubuk.Value = 500;
                Assert.Equal(90, cubuk.Value);
                cubuk.Value = -5;
                Assert.Equal(0, cubuk.Value);
                cubuk.Value = 80;
                cubuk.Maximum = 40;
                Assert.Equal(30, cubuk.Value);
                cubuk.LargeChange = 35;
                Assert.Equal(5, cubuk.Value);
                // Setting Value, Maximum or LargeChange from code must not raise Scroll.
                Assert.Equal(0, kaydirma);

                // A click below the thumb (which sits at the top) pages down once.
                cubuk.Maximum = 100;
                cubuk.LargeChange = 10;
                cubuk.Value = 0;
                // 0x0201 and 0x0202 are the Win32 left button down and up messages. The lParam
                // packs y in the high word and x in the low word, so (190 << 16) | 7 clicks at x
                // 7, y 190, near the bottom of the 200 px bar.
                Arayuz.Gonder(cubuk, 0x0201, 1, (190 << 16) | 7);
                Arayuz.Gonder(cubuk, 0x0202, 0, (190 << 16) | 7);
                // One click moves Value by exactly one LargeChange (0 to 10) and raises Scroll
                // once.
                Assert.Equal(10, cubuk.Value);
                Assert.Equal(1, kaydirma);
            });
        }

        [Fact]
        public void DarkScrollPanel_IcerikKaydirilir()
        {
            Arayuz.Calistir(() =>
            {
                var panel = new DarkScrollPanel { Size = new Size(200, 300) };
                panel.IcerikYuksekligi = 1000;
                panel.EnAltaKaydir();
                // At the bottom, the content's Top is the negative of how far its height exceeds
                // the visible client height.
                Assert.Equal(-(1000 - panel.ClientSize.Height), panel.Icerik.Top);
                panel.EnUsteKaydir();
                Assert.Equal(0, panel.Icerik.Top);
                panel.IcerikYuksekligi = 50;
                // Content shorter than the viewport is stretched to fill the client height.
                Assert.Equal(panel.ClientSize.Height, panel.Icerik.Height);
            });
        }

        [Fact]
        public void DarkLogBox_SatirlarAraliklaEklenir()
        {
            Arayuz.Calistir(() =>
            {
                var gunluk = new DarkLogBox();
                gunluk.SatirEkle("bir");
                gunluk.SatirEkle("iki");
                // Lines go into a single inner TextBox and are joined by Environment.NewLine, with
                // no trailing newline.
                Assert.Equal("bir" + Environment.NewLine + "iki", gunluk.Controls.OfType<TextBox>().Single().Text);
            });
        }

        [Fact]
        public void KoyuComboBox_OkAlaniVeBolge()
        {
            Arayuz.Calistir(() =>
            {
                var kutu = new KoyuComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(10, 20), Width = 200 };
                // The arrow area is the rightmost 24 px in parent coordinates: 10 + 200 - 24 =
                // 186. The clip region covers the rest, inset by 1 px on each side: width 200 - 24
                // - 1 = 175.
                Assert.Equal(new Rectangle(186, 20, 24, kutu.Height), kutu.OkAlani);
                using (var g = Graphics.FromImage(new Bitmap(1, 1)))
                    Assert.Equal(new RectangleF(1, 1, 175, kutu.Height - 2), kutu.Region.GetBounds(g));

                Region onceki = kutu.Region;
                kutu.Width = 26;
                // After narrowing to 26 px, the test expects the same Region instance as before.
                Assert.Same(onceki, kutu.Region);
            });
        }

        [Fact]
        public void YuvarlakPanel_OdakVeHataCercevesi()
        {
            Arayuz.Ac(() => new Form(), f =>
            {
                var panel = new YuvarlakPanel { Size = new Size(220, 40), BackColor = Color.FromArgb(30, 41, 59) };
                var metin = new TextBox { Location = new Point(10, 10) };
                var secim = new ComboBox { Location = new Point(120, 10), DropDownStyle = ComboBoxStyle.DropDownList };
                var disari = new Button { Location = new Point(10, 60) };
                panel.Controls.Add(metin);
                panel.Controls.Add(secim);
                f.Controls.Add(panel);
                f.Controls.Add(disari);
                // Tracking starts after both children are added, so focus on either of them marks
                // the panel as focused.
                panel.OdakTakibiniBaslat();

                metin.Focus();
                Assert.True(panel.Odakta);
                disari.Focus();
                Assert.False(panel.Odakta);
                secim.Focus();
                Assert.True(panel.Odakta);
                disari.Focus();
                Assert.False(panel.Odakta);

                // (1, 20) lies on the left border, halfway down the 40 px panel. The normal border
                // has little red, and the error border turns it red.
                Color kenar = Ciz(panel).GetPixel(1, 20);
                Assert.True(kenar.R < 120, kenar.ToString());
                panel.Hatali = true;
                kenar = Ciz(panel).GetPixel(1, 20);
                Assert.True(kenar.R > 150 && kenar.G < 120, kenar.ToString());
            });
        }

        [Fact]
        public void AvatarDaire_BasHarfler()
        {
            // Initials are the first letters of the first and last words, upper-cased by Turkish
            // rules ("i" becomes "İ"). Extra spaces and middle words are ignored. Blank or null
            // input gives "?".
            Assert.Equal("AŞ", AvatarDaire.BasHarfler("ada şahin"));
            Assert.Equal("İ", AvatarDaire.BasHarfler("ilker"));
            Assert.Equal("AŞ", AvatarDaire.BasHarfler("  Ada  Nur Şahin "));
            Assert.Equal("?", AvatarDaire.BasHarfler(" "));
            Assert.Equal("?", AvatarDaire.BasHarfler(null));
        }

        [Fact]
        public void ModernOnayKutusu_IsaretHatayiKaldirir()
        {
            Arayuz.Calistir(() =>
            {
                var kutu = new ModernOnayKutusu { Hatali = true };
                // Checking the box clears the error state, and unchecking does not bring it back.
                kutu.Checked = true;
                Assert.False(kutu.Hatali);
                kutu.Checked = false;
                Assert.False(kutu.Hatali);
            });
        }

        [Fact]
        public void SistemCipi_SohbetBaloncugu_Boyutlar()
        {
            Arayuz.Calistir(() =>
            {
                // The text does not fit beside the 28 px of padding.
                var cip = new SistemCipi("Temsilci bağlandı");
                // The width is capped at the 30 passed in, even though the text is wider.
                cip.BoyutuHesapla(30);
                Assert.Equal(30, cip.Width);

                var balon = new SohbetBaloncugu("a", "", true);
                balon.BoyutuHesapla(300);
                // One-letter text with an empty second argument is expected to give a width of 64,
                // well under the 300 limit.
                Assert.Equal(64, balon.Width);
            });
        }

        [Fact]
        public void ModernButon_ModernKart_SimgeRozeti_Cizim()
        {
            Arayuz.Ac(() => new Form { BackColor = Color.FromArgb(15, 23, 42) }, f =>
            {
                var buton = new ModernButon { Size = new Size(120, 40), BackColor = Color.FromArgb(20, 27, 46), HoverRenk = Color.FromArgb(79, 70, 229) };
                var kart = new ModernKart { Size = new Size(270, 180), Text = "Kart", Location = new Point(0, 50) };
                var rozet = new SimgeRozeti { Size = new Size(60, 60), Renk1 = Color.Red, Renk2 = Color.Blue, Location = new Point(300, 0) };
                f.Controls.AddRange(new Control[] { buton, kart, rozet });

                // The centre pixel shows BackColor before hover and HoverRenk after it.
                Assert.Equal(buton.BackColor.ToArgb(), Ciz(buton).GetPixel(60, 20).ToArgb());
                FareGirdi(buton);
                Assert.Equal(buton.HoverRenk.ToArgb(), Ciz(buton).GetPixel(60, 20).ToArgb());

                // Disabling the card must darken the sampled point inside it.
                float etkin = Ciz(kart).GetPixel(135, 40).GetBrightness();
                kart.Enabled = false;
                Assert.True(Ciz(kart).GetPixel(135, 40).GetBrightness() < etkin);

                // The 135 degree gradient runs from Renk1 at the top right to Renk2 at the bottom left.
                using (Bitmap resim = Ciz(rozet))
                {
                    // Each sample point is 8 px in from a corner of the 60 px badge.
                    Color sagUst = resim.GetPixel(51, 8), solAlt = resim.GetPixel(8, 51);
                    Assert.True(sagUst.R > 200 && sagUst.B < 55, sagUst.ToString());
                    Assert.True(solAlt.B > 200 && solAlt.R < 55, solAlt.ToString());
                }
            });
        }

        [Fact]
        public void Simgeler_YazitipiYoksaSimgeEklenmez()
        {
            Arayuz.Calistir(() =>
            {
                // The icon font is expected to be unavailable here. Icon helpers then return null,
                // leave the label at Left 20 and add no control.
                Assert.False(Simgeler.Kullanilabilir);
                var panel = new Panel();
                var baslik = new Label { Location = new Point(20, 12), Text = "Başlık" };
                panel.Controls.Add(baslik);
                Assert.Null(Simgeler.BaslikSimgesiEkle(baslik, Simgeler.Kep, Color.White, 16f));
                Assert.Equal(20, baslik.Left);
                Assert.Single(panel.Controls);
                Assert.Null(Simgeler.Resim(Simgeler.Kep, 11f, Color.White));
            });
        }
    }
}
