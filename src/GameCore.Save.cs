/*
 * Stores the game state in per-slot save files and reads back enough of a save to preview a slot.
 * Slot numbers map to file names under DataDir, and ResolveDataDirectory chooses that folder by
 * testing whether it can write there. SaveGame first shifts two backups and then writes each field
 * of _gameData as its own line through EncryptedSaveWriter, ending with a PLAYER: line.
 * GetSaveSlotPreview depends on that layout: it reads the first three lines and the last one.
 * EncryptSaveBytes and DecryptSaveBytes define the binary envelope: an 8-byte header, a 16-byte
 * IV, the AES-CBC ciphertext and a 32-byte HMAC-SHA256. NightCmp builds a comparison row between
 * two nights, and RemoveMissingBookedBands drops bookings whose band info can no longer be found.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SysMath = System.Math;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Path = System.IO.Path;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ZalveTix
{
    public partial class GameCore
    {
        /// <summary>
        /// Builds one comparison row. A delta whose magnitude is below 0.0001 counts as equal and
        /// gives Delta "gleich" with Better 0. Any other delta becomes a sign, the absolute value
        /// rounded with "N0" (current-culture grouping) and the unit. For example, delta 1234.6
        /// with unit " €" gives "+1,235 €" under an English culture. Better is +1 or -1 by the sign
        /// only when higherIsBetter is true; otherwise Better is 0 whatever the delta is. The now
        /// and prev texts pass through unchanged.
        /// </summary>
        private static NightFinalCompare NightCmp(string label, string now, string prev, double delta, string unit, bool higherIsBetter)
        {
            int better = (higherIsBetter && SysMath.Abs(delta) >= 0.0001) ? (delta > 0 ? 1 : -1) : 0;
            string d = SysMath.Abs(delta) < 0.0001 ? "gleich" : (delta > 0 ? "+" : "-") + SysMath.Abs(delta).ToString("N0") + unit;
            return new NightFinalCompare { Label = label, Now = now, Prev = prev, Delta = d, Better = better };
        }

        /// <summary>
        /// These paths are recomputed from _currentSaveSlot on every access. Changing the slot
        /// therefore redirects saving, backup rotation and the error message without any other
        /// reset.
        /// </summary>
        internal string _saveFilePath
        {
            get { return GetSaveSlotFilePath(_currentSaveSlot); }
        }
        /// <summary>
        /// Backup 1 holds the previous save and backup 2 the one before it, in the order
        /// RotateSaveBackups shifts them.
        /// </summary>
        internal string _saveBackup1Path
        {
            get { return GetSaveSlotBackupPath(_currentSaveSlot, 1); }
        }
        internal string _saveBackup2Path
        {
            get { return GetSaveSlotBackupPath(_currentSaveSlot, 2); }
        }

        // Verzeichnis für Speicherstände. Projektordner im Dev-Betrieb gut; im Release
        // (EXE im Program Files, schreibgeschützt) fehlt Schreibrecht -> Fallback in
        // %LOCALAPPDATA%\ZalveTix, vorhandene Savegames werden dorthin kopiert.
        internal static string ResolveDataDirectory()
        {
            // Write access is tested by really creating and deleting a uniquely named file in the
            // base directory. Any exception during that test moves on to the LocalApplicationData
            // fallback.
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                string probe = Path.Combine(baseDir, ".write_test_" + Guid.NewGuid().ToString("N"));
                File.WriteAllText(probe, "x");
                File.Delete(probe);
                return baseDir;
            }
            catch { }
            try
            {
                // Only files matching dorlavo_* are copied, and an existing target is never
                // overwritten, so saves already in the fallback folder win over those beside the
                // program. If one file fails to copy, the remaining files are still copied.
                string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZalveTix");
                Directory.CreateDirectory(appData);
                foreach (string f in Directory.GetFiles(baseDir, "dorlavo_*"))
                {
                    string target = Path.Combine(appData, Path.GetFileName(f));
                    if (!File.Exists(target)) { try { File.Copy(f, target); } catch { } }
                }
                return appData;
            }
            catch
            {
                // If even the fallback folder cannot be created, the base directory is returned
                // anyway. Later writes there then fail and show up in SaveGame's error message.
                return baseDir;
            }
        }

        /// <summary>
        /// Slot 1, and any number below it, uses the unnumbered base name. From slot 2 on, the
        /// number is built into the name: slot 3 gives dorlavo_save_slot3.pak.
        /// </summary>
        internal string GetSaveSlotFilePath(int slot)
        {
            if (slot <= 1) return Path.Combine(DataDir, "dorlavo_save.pak");
            return Path.Combine(DataDir, "dorlavo_save_slot" + slot + ".pak");
        }

        /// <summary>
        /// Uses the same naming scheme as the .pak file but with a .txt extension.
        /// OpenSaveSlotReader falls back to these files when no .pak exists.
        /// </summary>
        internal string GetLegacySaveSlotFilePath(int slot)
        {
            if (slot <= 1) return Path.Combine(DataDir, "dorlavo_save.txt");
            return Path.Combine(DataDir, "dorlavo_save_slot" + slot + ".txt");
        }

        /// <summary>
        /// Example: slot 1 with backup 2 gives dorlavo_save_backup2.pak, and slot 4 with backup 1
        /// gives dorlavo_save_slot4_backup1.pak.
        /// </summary>
        internal string GetSaveSlotBackupPath(int slot, int backupNumber)
        {
            if (slot <= 1) return Path.Combine(DataDir, "dorlavo_save_backup" + backupNumber + ".pak");
            return Path.Combine(DataDir, "dorlavo_save_slot" + slot + "_backup" + backupNumber + ".pak");
        }

        /// <summary>
        /// Returns a one-line description of a slot for a menu, or "Leer" when neither file exists.
        /// The existence check decides whose last-write time is shown. The reader is opened through
        /// OpenSaveSlotReader, which makes the same choice of .pak before .txt.
        /// </summary>
        internal string GetSaveSlotPreview(int slot)
        {
            string path = GetSaveSlotFilePath(slot);
            if (!File.Exists(path))
            {
                path = GetLegacySaveSlotFilePath(slot);
                if (!File.Exists(path)) return "Leer";
            }
            try
            {
                // Relies on SaveGame's layout: the first three lines are year, month and budget.
                // Any parse failure or reader exception, including an encrypted file that fails
                // its checks, ends in the "Beschädigt oder nicht lesbar" text.
                using (ISaveLineReader reader = OpenSaveSlotReader(slot))
                {
                    int y = int.Parse(reader.ReadLine());
                    int m = int.Parse(reader.ReadLine());
                    int b = int.Parse(reader.ReadLine());
                    DateTime lastWrite = File.GetLastWriteTime(path);
                    string playerName = "";
                    string last = null;
                    // The whole file is read only to reach its last line. Only that final line is
                    // checked for the PLAYER: prefix, so a save whose last line lacks it shows no
                    // name.
                    while (!reader.EndOfStream)
                    {
                        last = reader.ReadLine();
                    }
                    if (last != null && last.StartsWith("PLAYER:")) playerName = last.Substring(7).Trim();
                    // Example: name "Ana", month 3, year 12 and budget 5000 give "Ana · 03/12 ·
                    // 5000 € · gespeichert am " followed by the file's last-write time as
                    // day.month.year, hour:minute. Without a name, the leading part and its
                    // separator are left out.
                    return ((playerName.Length > 0 ? playerName + " · " : "")) + string.Format("{0:D2}/{1} · {2} € · gespeichert am {3:dd.MM.yyyy, HH:mm}", m, y, b, lastWrite);
                }
            }
            catch
            {
                return "Beschädigt oder nicht lesbar";
            }
        }

        // Sicheres Speicherformat: Magic + IV + AES-256-CBC(Plain) + HMAC-SHA256(über Magic+IV+Ciphertext).
        internal static byte[] EncryptSaveBytes(byte[] plain)
        {
            // Output layout: bytes 0–7 are the header, with 7 ASCII magic bytes and byte 7 left at
            // zero by array initialisation. Next come a fresh 16-byte IV from GenerateIV on each
            // call, then the ciphertext, then a 32-byte HMAC over everything before it. Because
            // the IV is fresh, saving the same state twice gives different bytes. Example: 20
            // plain bytes pad to 32 cipher bytes, so the payload is 56 bytes and the output 88.
            using (Aes aes = Aes.Create()) {
            aes.Key = SaveAesKeyBytes;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.GenerateIV();
            byte[] iv = aes.IV;
            byte[] cipher;
            using (ICryptoTransform enc = aes.CreateEncryptor())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
                {
                    cs.Write(plain, 0, plain.Length);
                    // FlushFinalBlock writes the padded last block before the buffer is copied
                    // out. Without it, ToArray would return ciphertext missing its final block.
                    cs.FlushFinalBlock();
                    cipher = ms.ToArray();
                }
            }
            // The magic string fills only 7 of the 8 header bytes, and the IV is placed at offset
            // 8. The zero byte in between is still covered by the MAC.
            byte[] magic = Encoding.ASCII.GetBytes("WSSAVE1");
            byte[] payload = new byte[8 + iv.Length + cipher.Length];
            Array.Copy(magic, 0, payload, 0, magic.Length);
            Array.Copy(iv, 0, payload, 8, iv.Length);
            Array.Copy(cipher, 0, payload, 8 + iv.Length, cipher.Length);
            byte[] mac;
            // The MAC is computed after encryption, with a separate key, over header, IV and
            // ciphertext. This lets DecryptSaveBytes reject altered files before it decrypts
            // anything.
            using (HMACSHA256 hm = new HMACSHA256(SaveMacKeyBytes))
            {
                mac = hm.ComputeHash(payload);
            }
            byte[] outBytes = new byte[payload.Length + mac.Length];
            Array.Copy(payload, 0, outBytes, 0, payload.Length);
            Array.Copy(mac, 0, outBytes, payload.Length, mac.Length);
            return outBytes;
            }
        }

        internal static byte[] DecryptSaveBytes(byte[] data)
        {
            // The minimum of 56 bytes is 8 header bytes plus 16 IV bytes plus 32 MAC bytes.
            // Shorter input is rejected before any slicing, so the fixed offsets below stay in
            // range.
            if (data.Length < 8 + 16 + 32) throw new IOException("Speicherdatei ist zu kurz/beschädigt.");
            // The last 32 bytes are the stored MAC. The MAC is recomputed over everything before
            // them and compared with FixedTimeEquals before the header or ciphertext are
            // interpreted. A changed or truncated file therefore throws before AES runs.
            int payloadLen = data.Length - 32;
            byte[] storedMac = new byte[32];
            Array.Copy(data, payloadLen, storedMac, 0, 32);
            byte[] payload = new byte[payloadLen];
            Array.Copy(data, 0, payload, 0, payloadLen);
            byte[] checkMac;
            using (HMACSHA256 hm = new HMACSHA256(SaveMacKeyBytes))
            {
                checkMac = hm.ComputeHash(payload);
            }
            if (!FixedTimeEquals(checkMac, storedMac)) throw new IOException("Speicherdatei wurde manipuliert oder ist beschädigt (Prüfsumme ungültig).");
            // Only the first 7 bytes are compared with the magic. Byte 7 is not checked here,
            // though the MAC protects it.
            string magic = Encoding.ASCII.GetString(data, 0, 7);
            if (magic != "WSSAVE1") throw new IOException("Unbekanntes Speicherformat.");
            byte[] iv = new byte[16];
            Array.Copy(data, 8, iv, 0, 16);
            // Example: a 104-byte file gives payloadLen 72 and cipherLen 48, read from offset 24,
            // which is 8 header bytes plus 16 IV bytes.
            int cipherLen = payloadLen - 8 - 16;
            byte[] cipher = new byte[cipherLen];
            Array.Copy(data, 24, cipher, 0, cipherLen);
            using (Aes aes = Aes.Create()) {
            aes.Key = SaveAesKeyBytes;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (ICryptoTransform dec = aes.CreateDecryptor())
            using (MemoryStream ms = new MemoryStream(cipher))
            using (CryptoStream cs = new CryptoStream(ms, dec, CryptoStreamMode.Read))
            using (MemoryStream outMs = new MemoryStream())
            {
                // The PKCS7 padding is checked when the final block is read, so a padding failure
                // throws from CopyTo rather than returning partial bytes.
                cs.CopyTo(outMs);
                return outMs.ToArray();
            }
            }
        }

        /// <summary>
        /// The .pak file wins even when a .txt exists for the same slot. If neither file exists, a
        /// PlainSaveReader is still created for the .txt path, so callers such as
        /// GetSaveSlotPreview check for existence first.
        /// </summary>
        internal ISaveLineReader OpenSaveSlotReader(int slot)
        {
            string pakPath = GetSaveSlotFilePath(slot);
            if (File.Exists(pakPath)) return new EncryptedSaveReader(pakPath);
            string txtPath = GetLegacySaveSlotFilePath(slot);
            return new PlainSaveReader(txtPath);
        }

        /// <summary>
        /// The order matters: the oldest backup is deleted first, backup 1 then moves to backup 2,
        /// and the current save moves to backup 1. File.Move throws if its target exists, so doing
        /// these in another order would fail. Errors are swallowed so a failed rotation never
        /// blocks saving, but a failure part-way leaves the later moves undone.
        /// </summary>
        internal void RotateSaveBackups()
        {
            try
            {
                if (File.Exists(_saveBackup2Path)) File.Delete(_saveBackup2Path);
                if (File.Exists(_saveBackup1Path)) File.Move(_saveBackup1Path, _saveBackup2Path);
                if (File.Exists(_saveFilePath)) File.Move(_saveFilePath, _saveBackup1Path);
            }
            catch { }
        }

        internal void SaveGame()
        {
            // Rotation runs before writing. If the moves succeed, the previous state sits in
            // backup 1 even when the write below fails.
            RotateSaveBackups();

            try
            {
                // Each value takes exactly one line, and the line order is the format. Adding,
                // removing or reordering a line shifts every later field for whatever reads the
                // file. A line break inside any value would shift them in the same way. Year,
                // month and budget must stay first for the preview.
                using (EncryptedSaveWriter writer = new EncryptedSaveWriter(_saveFilePath))
            {
                writer.WriteLine(_gameData.CurrentYear.ToString());
                writer.WriteLine(_gameData.CurrentMonth.ToString());
                writer.WriteLine(_gameData.Budget.ToString());
                writer.WriteLine(_gameData.MarketingLevel.ToString());
                writer.WriteLine(_gameData.BandUpgrades.ToString());
                writer.WriteLine(_gameData.CateringLevel.ToString());
                writer.WriteLine(_gameData.SecurityLevel.ToString());
                writer.WriteLine(_gameData.TicketPrice.ToString());
                writer.WriteLine(_gameData.BeerPrice.ToString());
                writer.WriteLine(_gameData.MeadPrice.ToString());
                writer.WriteLine(_gameData.ColaPrice.ToString());
                writer.WriteLine(_gameData.WaterPrice.ToString());
                writer.WriteLine(_gameData.SelectedHallSize.ToString());
                writer.WriteLine(_gameData.HasBookedHallThisYear.ToString());
                writer.WriteLine(_gameData.HasAdditionalBar.ToString());
                writer.WriteLine(_gameData.SponsorLohnGehaltClaimedThisYear.ToString());
                writer.WriteLine(_gameData.SponsorWollhallaClaimedThisYear.ToString());
                writer.WriteLine(_gameData.SponsorBrauereiClaimedThisYear.ToString());
                writer.WriteLine(_gameData.SponsorTourismusClaimedThisYear.ToString());
                writer.WriteLine(_gameData.SponsorMetzgereiClaimedThisYear.ToString());
                writer.WriteLine(_gameData.FestivalCancelledThisYear.ToString());
                writer.WriteLine(_gameData.TotalSpentMarketing.ToString());
                writer.WriteLine(_gameData.TotalSpentBands.ToString());
                writer.WriteLine(_gameData.TotalSpentInfrastruktur.ToString());
                writer.WriteLine(_gameData.MaxVisitorsEver.ToString());
                writer.WriteLine(_gameData.MaxRevenueEver.ToString());
                writer.WriteLine(_gameData.Reputation.ToString());
                writer.WriteLine(_gameData.LocalAwareness.ToString());
                writer.WriteLine(_gameData.NationalAwareness.ToString());
                writer.WriteLine(_gameData.InternationalAwareness.ToString());
                writer.WriteLine(_gameData.BookingAgentLevel.ToString());
                writer.WriteLine(_gameData.SoundTechLevel.ToString());
                writer.WriteLine(_gameData.PRManagerLevel.ToString());

                // Collections are written as a count line followed by their entries. Dictionaries
                // write a key line and then a value line for each pair.
                writer.WriteLine(_gameData.BandRelationships.Count.ToString());
                foreach (var kvp in _gameData.BandRelationships)
                {
                    writer.WriteLine(kvp.Key);
                    writer.WriteLine(kvp.Value.ToString());
                }
                writer.WriteLine(_gameData.PresaleTicketsSold.ToString());
                writer.WriteLine(_gameData.PresaleRevenueCollected.ToString());
                writer.WriteLine(_gameData.LoanMonthsRemaining.ToString());
                writer.WriteLine(_gameData.LoanMonthlyPayment.ToString());
                writer.WriteLine(_gameData.InvestorSharePercent.ToString());
                writer.WriteLine(_gameData.InvestorOriginalAmount.ToString());
                writer.WriteLine(_gameData.MerchHasShirts.ToString());
                writer.WriteLine(_gameData.MerchHasPatches.ToString());
                writer.WriteLine(_gameData.MerchHasPosters.ToString());
                writer.WriteLine(_gameData.VIPPackagesSold.ToString());
                writer.WriteLine(_gameData.VIPRevenueCollected.ToString());
                writer.WriteLine(_gameData.VIPActionDoneThisYear.ToString());
                writer.WriteLine(_gameData.WeekendPassPrice.ToString());
                writer.WriteLine(_gameData.VolunteerCount.ToString());
                writer.WriteLine(_gameData.EcoCups.ToString());
                writer.WriteLine(_gameData.EcoGreenEnergy.ToString());
                writer.WriteLine(_gameData.EcoTravelSupport.ToString());

                writer.WriteLine(_gameData.Difficulty.ToString());

                writer.WriteLine(_gameData.CampsiteSize.ToString());
                writer.WriteLine(_gameData.CampingPrice.ToString());
                writer.WriteLine(_gameData.CampsiteToiletTrailers.ToString());
                writer.WriteLine(_gameData.CampsiteDixiCount.ToString());
                writer.WriteLine(_gameData.CampsiteShowerTents.ToString());
                writer.WriteLine(_gameData.CampsiteShowerTrailers.ToString());
                writer.WriteLine(_gameData.TotalCampingRevenueEver.ToString());

                writer.WriteLine(_gameData.PresaleViaEventSystem.ToString());
                writer.WriteLine(_gameData.PresaleActionDoneThisYear.ToString());
                writer.WriteLine(_gameData.PresaleActionUsedThisYear);
                writer.WriteLine(_gameData.BookedBandsList.Count.ToString());
                foreach (string name in _gameData.BookedBandsList)
                {
                    writer.WriteLine(name);
                }
                writer.WriteLine(_gameData.TotalBandPopularity.ToString());
                writer.WriteLine(_gameData.TotalBandCosts.ToString());

                writer.WriteLine(_gameData.EventVisitorMultiplier.ToString());
                writer.WriteLine(_gameData.EventGastroBonus.ToString());
                // FestivalHistory is written in four separate passes: base stats here, then stars,
                // texts and goals further down. Each pass repeats the count before its entries.
                writer.WriteLine(_gameData.FestivalHistory.Count.ToString());
                foreach (var entry in _gameData.FestivalHistory)
                {
                    writer.WriteLine(entry.Year.ToString());
                    writer.WriteLine(entry.BandCount.ToString());
                    writer.WriteLine(entry.Visitors.ToString());
                    writer.WriteLine(entry.Revenue.ToString());
                    writer.WriteLine(entry.ReputationAtEnd.ToString());
                    writer.WriteLine(entry.CampersCount.ToString());
                    writer.WriteLine(entry.CampingRevenue.ToString());
                }

                writer.WriteLine(_gameData.BandNegotiationCooldownUntil.Count.ToString());
                foreach (var kv in _gameData.BandNegotiationCooldownUntil)
                {
                    writer.WriteLine(kv.Key);
                    writer.WriteLine(kv.Value.ToString());
                }

                writer.WriteLine(_gameData.BandPriceMarkup.Count.ToString());
                foreach (var kv in _gameData.BandPriceMarkup)
                {
                    writer.WriteLine(kv.Key);
                    writer.WriteLine(kv.Value.ToString());
                }

                writer.WriteLine(_gameData.HasRockerFourStarFestival.ToString());

                writer.WriteLine(_gameData.ChosenPerks.Count.ToString());
                foreach (string key in _gameData.ChosenPerks) writer.WriteLine(key);
                writer.WriteLine(_gameData.PerkMilestonesResolved.Count.ToString());
                foreach (int m in _gameData.PerkMilestonesResolved) writer.WriteLine(m.ToString());

                writer.WriteLine(_gameData.ActiveYearModifierKey);
                writer.WriteLine(_gameData.RealBandsEverBooked.Count.ToString());
                foreach (string nm in _gameData.RealBandsEverBooked) writer.WriteLine(nm);
                writer.WriteLine(_gameData.NeighborSatisfaction.ToString());
                // This second pass over FestivalHistory writes only Stars, one line per entry, in
                // the same enumeration order as the first pass.
                writer.WriteLine(_gameData.FestivalHistory.Count.ToString());
                foreach (var entry in _gameData.FestivalHistory)
                {
                    writer.WriteLine(entry.Stars.ToString());
                }
                writer.WriteLine(_gameData.CharityDonatedThisYear.ToString());
                writer.WriteLine(_gameData.ParkingLotSize.ToString());
                writer.WriteLine(_gameData.ParkingHasTrafficMarshals.ToString());
                writer.WriteLine(_gameData.LastFestivalParkingOverflow.ToString());
                writer.WriteLine(_gameData.ParkingNoOverflowStreak.ToString());

                writer.WriteLine(_gameData.MarketAreaSize.ToString());
                writer.WriteLine(_gameData.TotalMarketRevenueEver.ToString());
                writer.WriteLine(_gameData.BookedMarketStalls.Count.ToString());
                foreach (MarketStall st in _gameData.BookedMarketStalls)
                {
                    writer.WriteLine(st.Name);
                    writer.WriteLine(st.IsGastro.ToString());
                    writer.WriteLine(st.IsDemonstration.ToString());
                    writer.WriteLine(st.Size.ToString());
                    writer.WriteLine(st.DemonstrationCost.ToString());
                    writer.WriteLine(st.MoodBonus.ToString());
                    writer.WriteLine(st.ReputationBonus.ToString());
                }
                writer.WriteLine(_gameData.PlacedMarketDecorations.Count.ToString());
                foreach (MarketDecoration dc in _gameData.PlacedMarketDecorations)
                {
                    writer.WriteLine(dc.Name);
                    writer.WriteLine(dc.Size.ToString());
                    writer.WriteLine(dc.MoodBonus.ToString());
                }
                writer.WriteLine(_gameData.MarketStallCooldownUntil.Count.ToString());
                foreach (var kvp in _gameData.MarketStallCooldownUntil)
                {
                    writer.WriteLine(kvp.Key);
                    writer.WriteLine(kvp.Value.ToString());
                }

                writer.WriteLine(_gameData.TotalCharityDonations.ToString());
                writer.WriteLine(_gameData.ResearchPoints.ToString());
                writer.WriteLine(_gameData.ResearchOrderDoneThisMonth.ToString());
                writer.WriteLine(_gameData.MarketingActionTakenThisMonth.ToString());
                writer.WriteLine(_gameData.MarketOfferRequestedThisMonth.ToString());
                writer.WriteLine(_gameData.SponsorActionTakenThisMonth.ToString());
                writer.WriteLine(_gameData.CrewTrainingActionTakenThisMonth.ToString());
                writer.WriteLine(_gameData.MarketResearchDoneThisYear.ToString());
                writer.WriteLine(_gameData.MarketResearchWeatherTendency);
                writer.WriteLine(_gameData.UnlockedResearchUpgrades.Count.ToString());
                foreach (string researchKey in _gameData.UnlockedResearchUpgrades)
                {
                    writer.WriteLine(researchKey);
                }

                writer.WriteLine(_gameData.CrewMorale.ToString());
                writer.WriteLine(_gameData.LocalMarketingDoneThisMonth.ToString());
                writer.WriteLine(_gameData.NationalMarketingDoneThisMonth.ToString());
                writer.WriteLine(_gameData.InternationalMarketingDoneThisMonth.ToString());
                writer.WriteLine(_gameData.HasFireDepartmentBooking.ToString());
                writer.WriteLine(_gameData.TotalSpentGEMA.ToString());
                writer.WriteLine(_gameData.CurrentWeekInMonth.ToString());
                writer.WriteLine(_gameData.TimeHoursUsedThisWeek.ToString());
                writer.WriteLine(_gameData.FireDepartmentBookedStreak.ToString());
                writer.WriteLine(_gameData.HasEventInsurance.ToString());
                writer.WriteLine(_gameData.InsurancePremiumPaidThisYear.ToString());
                writer.WriteLine(_gameData.TotalInsurancePremiums.ToString());
                writer.WriteLine(_gameData.TotalInsuranceReimbursed.ToString());
                writer.WriteLine(_gameData.OpenTaxLiability.ToString());
                writer.WriteLine(_gameData.TaxLossCarryForward.ToString());
                writer.WriteLine(_gameData.TotalTaxPaid.ToString());
                writer.WriteLine(_gameData.MerchStockShirts.ToString());
                writer.WriteLine(_gameData.MerchStockPatches.ToString());
                writer.WriteLine(_gameData.MerchStockPosters.ToString());
                writer.WriteLine(_gameData.MerchUnitsSoldTotal.ToString());
                writer.WriteLine(_gameData.MerchOldStockShirts.ToString());
                writer.WriteLine(_gameData.MerchOldStockPatches.ToString());
                writer.WriteLine(_gameData.MerchOldStockPosters.ToString());
                writer.WriteLine(_gameData.MerchPriceShirts.ToString());
                writer.WriteLine(_gameData.MerchPricePatches.ToString());
                writer.WriteLine(_gameData.MerchPricePosters.ToString());
                writer.WriteLine(_gameData.ApplePrice.ToString());
                // These three string-to-int dictionaries are written in a fixed order:
                // BandPlayOverride, BandChangeOverride, BandDayAssign. Each one gets its own count
                // line.
                Dictionary<string, int>[] dicts = new Dictionary<string, int>[] { _gameData.BandPlayOverride, _gameData.BandChangeOverride, _gameData.BandDayAssign };
                foreach (Dictionary<string, int> dict in dicts)
                {
                    writer.WriteLine(dict.Count.ToString());
                    foreach (var kv in dict)
                    {
                        writer.WriteLine(kv.Key);
                        writer.WriteLine(kv.Value.ToString());
                    }
                }
                // Positions for stalls and decorations are written without a count line; they rely
                // on the counts already written for BookedMarketStalls and PlacedMarketDecorations
                // and on the same order of entries. The float values use the invariant culture, so
                // the decimal separator does not depend on the system language.
                foreach (MarketStall st in _gameData.BookedMarketStalls)
                {
                    writer.WriteLine(st.HasPos.ToString());
                    writer.WriteLine(st.PosX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine(st.PosZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine(st.Rot.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                foreach (MarketDecoration dc in _gameData.PlacedMarketDecorations)
                {
                    writer.WriteLine(dc.HasPos.ToString());
                    writer.WriteLine(dc.PosX.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine(dc.PosZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteLine(dc.Rot.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                writer.WriteLine(_gameData.DayTimes.Count.ToString());
                foreach (var kv in _gameData.DayTimes)
                {
                    writer.WriteLine(kv.Key);
                    writer.WriteLine(kv.Value.ToString());
                }
                writer.WriteLine(_gameData.PressRoomLevel.ToString());
                writer.WriteLine(_gameData.PressRollMonth.ToString());
                writer.WriteLine(_gameData.PressStatus.Count.ToString());
                foreach (var kv in _gameData.PressStatus)
                {
                    writer.WriteLine(kv.Key);
                    writer.WriteLine(kv.Value.ToString());
                }
                writer.WriteLine(_gameData.SocialFollowers.ToString());
                writer.WriteLine(_gameData.SocialMonth.ToString());
                writer.WriteLine(_gameData.SocialPostsThisMonth.ToString());
                writer.WriteLine(_gameData.SocialPostMask.ToString());
                writer.WriteLine(_gameData.SocialComments.Count.ToString());
                foreach (string c in _gameData.SocialComments)
                    writer.WriteLine(c);
                writer.WriteLine(_gameData.SocialPosted.Count.ToString());
                foreach (string c in _gameData.SocialPosted)
                    writer.WriteLine(c);
                writer.WriteLine(_gameData.SocialOffers.Count.ToString());
                foreach (string c in _gameData.SocialOffers)
                    writer.WriteLine(c);
                writer.WriteLine(_gameData.StammcrewMonth.ToString());
                writer.WriteLine(_gameData.Stammcrew.Count.ToString());
                // Each crew member becomes one pipe-separated line with eight fields, with the two
                // booleans written as 1 or 0. A '|' inside any field would add an extra field to
                // that line.
                foreach (CrewPerson cp in _gameData.Stammcrew)
                    writer.WriteLine(cp.Name + "|" + cp.Role + "|" + cp.Trait + "|" + cp.Loyalty + "|" + cp.Skill + "|" + cp.Months + "|" + (cp.Member ? 1 : 0) + "|" + (cp.Talked ? 1 : 0));
                writer.WriteLine(_gameData.NeighborMeetingYear.ToString());
                writer.WriteLine(_gameData.NeighborMeetingMask.ToString());
                writer.WriteLine(_gameData.NeighborCurfew.ToString());
                writer.WriteLine(_gameData.SeasonDone.Count.ToString());
                foreach (string sd in _gameData.SeasonDone)
                    writer.WriteLine(sd);
                // The third pass over FestivalHistory writes four free-text lines per entry, each
                // passed through CleanLine.
                writer.WriteLine(_gameData.FestivalHistory.Count.ToString());
                foreach (FestivalHistoryEntry he in _gameData.FestivalHistory)
                {
                    writer.WriteLine(CleanLine(he.Best));
                    writer.WriteLine(CleanLine(he.Worst));
                    writer.WriteLine(CleanLine(he.TopBand));
                    writer.WriteLine(CleanLine(he.Quote));
                }
                writer.WriteLine(_gameData.GoalYear.ToString());
                writer.WriteLine(CleanLine(_gameData.GoalKeys));
                writer.WriteLine(CleanLine(_gameData.GoalResult));
                writer.WriteLine(_gameData.MerchDesign.ToString());
                // The fourth pass over FestivalHistory writes two goal counts and a goal note per
                // entry, again after repeating the count.
                writer.WriteLine(_gameData.FestivalHistory.Count.ToString());
                foreach (FestivalHistoryEntry he in _gameData.FestivalHistory)
                {
                    writer.WriteLine(he.GoalsDone.ToString());
                    writer.WriteLine(he.GoalsTotal.ToString());
                    writer.WriteLine(CleanLine(he.GoalNote));
                }
                writer.WriteLine(_gameData.StandbyPaid.ToString());
                writer.WriteLine(_gameData.LastGuestSatisfaction.ToString());
                // ReturningBonus is formatted with the invariant culture, unlike most other
                // numeric lines here.
                writer.WriteLine(_gameData.ReturningBonus.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteLine(_gameData.BandFees.Count.ToString());
                foreach (var bf in _gameData.BandFees)
                {
                    writer.WriteLine(CleanLine(bf.Key));
                    writer.WriteLine(bf.Value.ToString());
                }
                writer.WriteLine(_gameData.TutorialOff.ToString());
                writer.WriteLine(_gameData.TutorialAck.ToString());
                writer.WriteLine(_gameData.TutorialSeen.ToString());
                // This line must stay last, because GetSaveSlotPreview takes the player name only
                // from the final line. A null name is written as an empty one.
                writer.WriteLine("PLAYER:" + CleanLine(_gameData.PlayerName ?? ""));
            }

            // The status and refresh are reached only after the writer is disposed without an
            // exception. A write that fails while closing is therefore not reported as a success.
            Ui.SetStatus(" Spielstand erfolgreich gespeichert!");
            Ui.RefreshMain();
            }
            catch (Exception ex)
            {
                // Any failure during writing or closing is shown together with the target path. By
                // this point the backups have already been rotated.
                Ui.Message("Fehler beim Speichern: " + ex.Message + "\n\nSpeicherort: " + _saveFilePath + "\n\nTipp: Das Spiel nicht aus einem schreibgeschützten Ordner (z.B. Zip-Datei, Program Files) starten.", null);
            }
        }

        // Entfernt gebuchte Bands, deren Name nicht mehr bekannt ist, samt Kosten/Overrides.
        private void RemoveMissingBookedBands()
        {
            // Missing names are collected first and removed afterwards, because BookedBandsList
            // cannot be changed while it is being enumerated.
            List<string> missing = new List<string>();
            foreach (string n in _gameData.BookedBandsList)
                if (FindBandInfoByName(n) == null) missing.Add(n);
            if (missing.Count == 0) return;
            foreach (string nm in missing)
            {
                int fee;
                // The fee is subtracted only if one was recorded, and the total is clamped at 0.
                // For example, TotalBandCosts 500 with a fee of 800 becomes 0, not -300.
                if (_gameData.BandFees.TryGetValue(nm, out fee)) _gameData.TotalBandCosts = SysMath.Max(0, _gameData.TotalBandCosts - fee);
                _gameData.BookedBandsList.Remove(nm);
                // Removing the name from the fee and schedule dictionaries leaves no entries keyed
                // by a band that can no longer be found.
                _gameData.BandFees.Remove(nm);
                _gameData.BandPlayOverride.Remove(nm);
                _gameData.BandChangeOverride.Remove(nm);
                _gameData.BandDayAssign.Remove(nm);
            }
            // TotalBandPopularity aus den verbliebenen Bands neu setzen
            int pop = 0;
            // The popularity total is rebuilt from the remaining bands rather than reduced. The
            // removed bands' popularity cannot be looked up, since FindBandInfoByName returned
            // null for them.
            foreach (string bn in _gameData.BookedBandsList)
            {
                BandInfo bi = FindBandInfoByName(bn);
                if (bi != null) pop += bi.Popularity;
            }
            _gameData.TotalBandPopularity = pop;
            ClearSchedulePlan(); // Plan baut auf BookedBandsList auf; Inhalt verschiebt sich ohne gelöschte Bands
        }
    }
}
