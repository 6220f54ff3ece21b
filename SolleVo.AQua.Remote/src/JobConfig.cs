/*
 * Translates between an AQuaJob and a text configuration of dotted keys, in both directions.
 * ApplyConfig parses a file and hands its items to ApplyConfigItems, which first settles the
 * service switches over the whole file through ApplyJobServices and then routes each item by key
 * prefix to a section method that writes one property of the job, or of the supplement for file
 * settings. Presort mail facility entries and acceptance units are resolved to facility ids
 * through FindMailfacility on the remote, so those steps depend on presort keys read earlier in
 * the same file. BuildConfig goes the other way: it loads a job through the remote, lets each
 * Build method append its section's keys to one StringBuilder, and writes text in a form
 * ApplyConfig accepts. Typed values pass through TryIntValue, TryNonnegativeDecimalValue and the
 * date helpers, which turn parse failures into ConfigValueException messages naming the key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SolleVo.Utility.Configuration;
using SolleVo.Utility.TypeExtensions;

namespace SolleVo.AQua.Remote
{
    /// <summary>
    /// The class has no fields and every member is static. All state for one apply or build run
    /// therefore lives in the arguments and in the locals of ApplyConfigItems, and separate runs
    /// share nothing through this class. The only cross-item state during an apply is the pair of
    /// facility counters and the two one-shot flags that ApplyConfigItems keeps for the length of a
    /// single call.
    /// </summary>
    public class JobConfig
    {
        /// <summary>
        /// Wrapper for callers that hold a path rather than a parsed reader. The job, supplement
        /// and purge flag go straight to ApplyConfigItems, so its rules about key order, service
        /// gating, error handling and facility accumulation apply unchanged. Any exception from
        /// parsing or applying propagates to the caller.
        /// </summary>
        public static void ApplyConfig(string configFilePath, AQRemote remote, AQuaJob job, ConfigFileSupplement supplement, bool purgeOldPresortMailfacilities = true)
        {
            // The reader is built before anything on the job changes. How the text is split into
            // items, and what happens when the file cannot be read, are decided by
            // ConfigFileReader; ApplyConfigItems sees only its ConfigItems list.
            var cfgReader = new ConfigFileReader(configFilePath);
            ApplyConfigItems(cfgReader, remote, job, supplement, purgeOldPresortMailfacilities);
        }

        /// <summary>
        /// Writes the parsed items into the job in place and throws on the first unknown key or bad
        /// value. Nothing already written is rolled back, so after an exception the job can hold a
        /// mix of old values and values from the part of the file that was processed. File settings
        /// do not touch the job at all and go to the supplement instead.
        /// </summary>
        public static void ApplyConfigItems(ConfigFileReader configReader, AQRemote remote, AQuaJob job, ConfigFileSupplement supplement, bool purgeOldPresortMailfacilities = true)
        {
            // Temporary ids for facility rows created during this call. The counter starts at -1
            // and is only ever decremented by ApplyMailFacility, so every row added in one call
            // gets a distinct negative id, for example -1, -2 and -3 for three entries.
            var presortMailfacilityId = -1;
            // Next automatic EntryOrder for facility entries that give none. It starts at 1 and is
            // raised only when ApplyMailFacility actually uses it, so explicit orders leave gaps
            // in the automatic sequence untouched.
            var presortMailfacilityBlockOrder = 1;

            // The flag is true when the job already carries advanced options. Clearing them on the
            // first jobpresort.advancedoptions key makes the file's options replace the stored
            // ones. Later keys of the same name then append, because AddAdvancedOption adds to the
            // list rather than overwriting it.
            var clearStoredAdvancedOptions = !string.IsNullOrEmpty(job.JobPresort.AdvancedOptions);

            // An empty file leaves the job untouched, including its service switches.
            if (configReader.ConfigItems.Count <= 0) return;

            // Service switches are resolved over the whole file before any section is applied.
            // That way the DoCASS, DoCOA and DoPresort gates below reflect the final settings
            // whatever order the keys appear in. Moving this call into the loop would let a
            // section key that comes before its jobspec.do* switch be dropped or applied wrongly.
            ApplyJobServices(job, configReader);

            // Items are handled strictly in file order. For most keys the last occurrence wins,
            // because each case simply overwrites its property; jobpresort.advancedoptions and the
            // facility entries are the two that accumulate instead. Order also matters where one
            // key reads a value set by another, as the acceptance unit and facility lookups do
            // with drop date, class and rate.
            foreach (var item in configReader.ConfigItems)
            {
                // Entries with no key or no value are skipped silently rather than reported as
                // unknown.
                if (item.KeyName == null || item.Value == null) continue;
                // This key is accepted and ignored here so that it does not fall through to the
                // unknown-parameter error.
                if (item.KeyName.Equals("clonejobid", StringComparison.InvariantCultureIgnoreCase)) continue;

                // Prefix tests are case-insensitive. Each prefix ends in a dot, so 'job.' does not
                // also catch 'jobspec.' keys, 'jobpresort.' does not catch the dotless
                // jobpresortmailfacility key, and 'jobfile.' does not catch 'jobfilepaf.' keys,
                // which is why the file branch tests both prefixes explicitly.
                if (item.KeyName.StartsWith("job.", StringComparison.InvariantCultureIgnoreCase))
                    ApplyJobBase(job, item);

                else if (item.KeyName.StartsWith("jobspec.", StringComparison.InvariantCultureIgnoreCase))
                    ApplyJobSpec(job, item);

                else if (item.KeyName.StartsWith("jobpayment.", StringComparison.InvariantCultureIgnoreCase))
                    ApplyJobPayment(job, item);

                else if (item.KeyName.StartsWith("jobcass.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Keys for a service that is switched off are ignored without validation. A
                    // misspelled jobcass.* key only raises an error when CASS is on.
                    if (job.JobSpec.DoCASS)
                        ApplyJobCass(job, item);
                }
                else if (item.KeyName.StartsWith("jobcoa.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Same gating as for CASS. With COA off after ApplyJobServices, jobcoa.* keys
                    // are neither applied nor checked, so a misspelled COA key passes silently in
                    // that case.
                    if (job.JobSpec.DoCOA)
                        ApplyJobCoa(job, item);
                }
                else if (item.KeyName.StartsWith("jobcertifiedmail.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Certified mail keys are skipped entirely when DoCertifiedMail ended up
                    // false, including unknown names under this prefix.
                    if (job.JobSpec.DoCertifiedMail)
                        ApplyJobCertifiedMail(job, item);
                }
                else if (item.KeyName.StartsWith("jobpresort.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // With presort off, neither the presort keys nor the advanced-options reset
                    // take effect, so stored advanced options survive a file that turns presort
                    // off. Facility entries are gated on the same switch further down.
                    if (job.JobSpec.DoPresort)
                    {
                        // Only the first advancedoptions key clears the stored options, because
                        // the flag is reset immediately afterwards.
                        if (clearStoredAdvancedOptions && item.KeyName.Equals("jobpresort.advancedoptions", StringComparison.InvariantCultureIgnoreCase))
                        {
                            job.JobPresort.AdvancedOptions = null;
                            clearStoredAdvancedOptions = false;
                        }
                        // ApplyJobPresort may call the remote for jobpresort.acceptanceunit, so
                        // besides ConfigValueException a remote failure can surface from here as
                        // AQRemoteException.
                        ApplyJobPresort(remote, job, item);
                    }
                }
                else if (item.KeyName.Equals("jobpresortmailfacility", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Only compound entries of the form "{Key: value; ...}" are applied. A plain
                    // value under this key is ignored.
                    if (job.JobSpec.DoPresort && item.IsCompound)
                    {
                        // Existing facilities are deleted once, just before the first entry is
                        // added. The file's list then replaces the job's list, and later entries
                        // accumulate. Passing false keeps the existing facilities and appends to
                        // them.
                        if (purgeOldPresortMailfacilities)
                        {
                            job.JobPresortMailfacilities.DeleteExistingFacilities();
                            // The flag is this call's copy of the parameter, so clearing it
                            // affects only the remaining items in this call. A later call purges
                            // again unless its caller passes false.
                            purgeOldPresortMailfacilities = false;
                        }
                        // Both counters are shared across all facility entries in the file. New
                        // rows get ids -1, -2, -3 and so on. Entries without an entryorder are
                        // numbered 1, 2, 3 and so on, in file order.
                        ApplyMailFacility(remote, job, ref presortMailfacilityId, ref presortMailfacilityBlockOrder, item);
                    }
                }
                else if (item.KeyName.StartsWith("jobsuppress.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Suppress keys are skipped without validation when DoSuppress is off.
                    if (job.JobSpec.DoSuppress)
                        ApplyJobSuppress(job, item);
                }
                else if (item.KeyName.StartsWith("jobmatch.", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Match keys likewise depend on DoMatch as it was resolved before this loop
                    // started.
                    if (job.JobSpec.DoMatch)
                        ApplyJobMatch(job, item);
                }
                else if (item.KeyName.StartsWith("jobfile.", StringComparison.InvariantCultureIgnoreCase) || item.KeyName.StartsWith("jobfilepaf.", StringComparison.InvariantCultureIgnoreCase))
                    ApplyJobFile(job, supplement, item);

                else
                {
                    // An unknown prefix stops processing at this item. Items earlier in the file
                    // have already been written to the job and are not rolled back.
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
                }
            }
        }

        /// <summary>
        /// Loads the job or template through the remote and writes every section it enables. The
        /// target file is overwritten. Each key written uses a name that the Apply* methods accept,
        /// so the file can be read back by ApplyConfig.
        /// </summary>
        public static void BuildConfig(int jobId, AQRemote remote, string configFilePath)
        {
            // The loaded job is read from remote.Job rather than from a return value, so this
            // method relies on GetJob leaving the requested job there. The job id appears only in
            // this call and in the header line, so nothing in the written file ties it to that id
            // and the file can be applied to any job.
            remote.GetJob(jobId);
            var job = remote.Job;

            // Every section appends to this one builder and nothing reaches disk until all Build
            // methods have run. An exception part way through therefore leaves the target file as
            // it was.
            var configBuilder = new System.Text.StringBuilder();

            // The line starts with '#', like the banners, so it is a comment in the written file
            // and carries the source id only for people reading it.
            configBuilder.AppendLine($"### Configuration built from job or template id: {jobId}");

            // Services are written before the sections they gate. A reader sees the switches
            // first, and every section below is emitted only when its service is on.
            BuildJobBase(job, configBuilder);
            BuildJobServices(job, configBuilder);
            // Also writes jobfile.* input settings. On read-back those keys are routed to
            // ApplyJobFile and end up in the supplement, not on the job.
            BuildJobSpec(job, configBuilder);
            // Writes no banner of its own, so its keys land under whichever header BuildJobSpec
            // emitted last.
            BuildAdvancedJobSpec(job, configBuilder);
            // This and each later Build method checks its own service switch first and writes
            // nothing at all when that service is off.
            BuildJobCass(job, configBuilder);
            BuildJobCoa(job, configBuilder);
            BuildJobMatch(job, configBuilder);
            BuildJobSuppress(job, configBuilder);
            // Presort also writes the facility entries and the acceptance unit, as the last lines
            // of its section.
            BuildJobPresort(job, configBuilder);
            BuildJobCertifiedMail(job, configBuilder);

            // WriteAllText creates or replaces the file in one call and writes UTF-8 without a
            // byte order mark. The containing folder must already exist.
            File.WriteAllText(configFilePath, configBuilder.ToString());
        }

        /// <summary>
        /// Writes a comment banner. Lines starting with '#' are how this file marks comments and
        /// commented-out keys.
        /// </summary>
        internal static void AppendConfigBlockHeader(System.Text.StringBuilder sb, string header)
        {
            // The blank lines before and after keep the banner visually apart from the keys of the
            // neighbouring sections.
            sb.AppendLine();
            sb.AppendLine("#=================================");
            sb.AppendLine("# " + header);
            sb.AppendLine("#=================================");
            sb.AppendLine();
        }

        /// <summary>
        /// Resolves the service switches in file order, starting from the job's current values. The
        /// last key wins, and enabling one exclusive service turns off the ones it conflicts with.
        /// For example, docass=true followed by docoa=true ends with COA on and CASS and DSF off.
        /// </summary>
        internal static void ApplyJobServices(AQuaJob job, ConfigFileReader configReader)
        {
            // start with default job services
            // explict settings will override - onto job
            var doCass = job.JobSpec.DoCASS;
            // Each switch is copied into a local first. The exclusion rules can then clear choices
            // made earlier in the file during the scan, and the job itself is not touched until
            // the scan is over.
            var doCoa = job.JobSpec.DoCOA;
            var doSuppress = job.JobSpec.DoSuppress;
            var doTele = job.JobSpec.DoTele;
            var doMatch = job.JobSpec.DoMatch;
            var doCertifiedMail = job.JobSpec.DoCertifiedMail;
            var doPresort = job.JobSpec.DoPresort;
            var doLabel = job.JobSpec.DoLabel;
            var doDsf = job.JobSpec.DoDSF;
            // AAC and AptAppend have no exclusion rules; they are read here so that the last value
            // in the file wins and a file without them keeps the job's values.
            var doAac = job.JobSpec.AAC;
            var doAptAppend = job.JobSpec.AptAppend;

            // This is the first of two passes over the same items. ApplyConfigItems walks them
            // again afterwards, where ApplyJobSpec returns early for these same switch keys so
            // they are not applied twice.
            foreach (var item in configReader.ConfigItems)
            {
                // Null keys or values are skipped here as well, matching the main loop, so such
                // entries cannot change a switch.
                if (item.KeyName == null || item.Value == null) continue;
                // Only jobspec.* items can be switches; every other key is passed over in this
                // pass.
                if (!item.KeyName.StartsWith("jobspec.", StringComparison.InvariantCultureIgnoreCase)) continue;

                // Lower-casing makes the switch names case-insensitive. Jobspec keys that are not
                // switches, including misspelled ones, fall through this switch silently and are
                // reported later by ApplyJobSpec.
                switch (item.KeyName.ToLowerInvariant())
                {
                    case "jobspec.docass":
                        // How the text becomes true or false is decided by BooleanValue on the
                        // item.
                        doCass = item.BooleanValue;
                        // CASS excludes both COA and DSF. Turning it on clears them even if they
                        // were set earlier in the file.
                        if (doCass)
                        {
                            doCoa = false;
                            doDsf = false;
                        };
                        break;
                    case "jobspec.docoa":
                        doCoa = item.BooleanValue;
                        // COA excludes CASS, but it does not touch DSF.
                        if (doCoa) doCass = false;
                        break;
                    case "jobspec.dosuppress":
                        // Suppress, tele, match, certified mail, presort and label have no
                        // conflicts; each simply takes its last value in the file.
                        doSuppress = item.BooleanValue;
                        break;
                    case "jobspec.dotele":
                        doTele = item.BooleanValue;
                        break;
                    case "jobspec.domatch":
                        doMatch = item.BooleanValue;
                        break;
                    case "jobspec.docertifiedmail":
                        doCertifiedMail = item.BooleanValue;
                        break;
                    case "jobspec.dopresort":
                        doPresort = item.BooleanValue;
                        break;
                    case "jobspec.dolabel":
                        doLabel = item.BooleanValue;
                        break;
                    // Example: dsf=true followed by docoa=true leaves DSF and COA both on with
                    // CASS off, because COA clears only CASS.
                    case "jobspec.dodsf":
                    // dsf is a second name for the same switch as dodsf. ApplyJobSpec lists it
                    // too, so it is not rejected in the main loop.
                    case "jobspec.dsf":
                        doDsf = item.BooleanValue;
                        // DSF excludes CASS. A later docass=true will turn DSF off again.
                        if (doDsf)
                        {
                            doCass = false;
                        };
                        break;
                    case "jobspec.aac":
                        doAac = item.BooleanValue;
                        break;
                    case "jobspec.aptappend":
                        doAptAppend = item.BooleanValue;
                        break;
                }
            }

            // JobPartChanged is called only when a service goes from off to on, not when it stays
            // on or is turned off.
            if (doCass && !job.JobSpec.DoCASS) job.JobCASS.JobPartChanged();
            // Example: a job with CASS off and a file containing docass=true gets one
            // JobCASS.JobPartChanged call before DoCASS becomes true. The same file applied to a
            // job that already has CASS on makes no such call, and turning CASS off never makes
            // one.
            job.JobSpec.DoCASS = doCass;
            if (doCoa && !job.JobSpec.DoCOA) job.JobCOA.JobPartChanged();
            job.JobSpec.DoCOA = doCoa;
            // Suppress gets the same off-to-on notification through its own part object,
            // JobSuppress.
            if (doSuppress & !job.JobSpec.DoSuppress) job.JobSuppress.JobPartChanged();
            job.JobSpec.DoSuppress = doSuppress;
            // Tele and label switches are stored without any JobPartChanged call, whatever their
            // previous value.
            job.JobSpec.DoTele = doTele;
            if (doMatch && !job.JobSpec.DoMatch) job.JobMatch.JobPartChanged();
            job.JobSpec.DoMatch = doMatch;
            if (doCertifiedMail && !job.JobSpec.DoCertifiedMail) job.JobCertifiedMail.JobPartChanged();
            job.JobSpec.DoCertifiedMail = doCertifiedMail;
            if (doPresort && !job.JobSpec.DoPresort) job.JobPresort.JobPartChanged();
            job.JobSpec.DoPresort = doPresort;
            job.JobSpec.DoLabel = doLabel;
            // DSF settings live on JobSpec itself, so its off-to-on notification goes to JobSpec
            // rather than to a separate part object.
            if (doDsf && !job.JobSpec.DoDSF) job.JobSpec.JobPartChanged();
            job.JobSpec.DoDSF = doDsf;
            // AAC and AptAppend are stored with no notification.
            job.JobSpec.AAC = doAac;
            job.JobSpec.AptAppend = doAptAppend;
        }

        /// <summary>
        /// Writes the switches that ApplyJobServices reads back. AptAppend is written by
        /// BuildAdvancedJobSpec instead. AAC is not written, so a built file leaves it at whatever
        /// the target job already has.
        /// </summary>
        private static void BuildJobServices(AQuaJob job, System.Text.StringBuilder sb)
        {
            // Boolean values are interpolated as True or False. These nine lines use the exact key
            // names that ApplyJobServices matches, so a built file reproduces the source job's
            // switches when applied.
            AppendConfigBlockHeader(sb, "Service Option Parameters");
            sb.AppendLine($"jobspec.docass = {job.JobSpec.DoCASS}");
            sb.AppendLine($"jobspec.docoa = {job.JobSpec.DoCOA}");
            sb.AppendLine($"jobspec.dodsf = {job.JobSpec.DoDSF}");
            sb.AppendLine($"jobspec.dosuppress = {job.JobSpec.DoSuppress}");
            sb.AppendLine($"jobspec.dotele = {job.JobSpec.DoTele}");
            sb.AppendLine($"jobspec.domatch = {job.JobSpec.DoMatch}");
            sb.AppendLine($"jobspec.dopresort = {job.JobSpec.DoPresort}");
            sb.AppendLine($"jobspec.docertifiedmail = {job.JobSpec.DoCertifiedMail}");
            sb.AppendLine($"jobspec.dolabel = {job.JobSpec.DoLabel}");
        }

        /// <summary>
        /// Handles only the two job.* keys. jobcode is accepted here, but BuildJobBase writes only
        /// the name, so jobcode never appears in a built file.
        /// </summary>
        private static void ApplyJobBase(AQuaJob job, ConfigFileItem item)
        {
            // Key names are lower-cased, so matching is case-insensitive; the values are assigned
            // exactly as StringValue returns them.
            switch (item.KeyName.ToLowerInvariant())
            {
                case "job.jobcode":
                    job.JobCode = item.StringValue;
                    return;
                case "job.jobname":
                    job.JobName = item.StringValue;
                    return;
                default:
                    // Any other job.* key ends the whole apply with this error.
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        /// <summary>
        /// Writes the name from the loaded job, so applying a built file renames the target job to
        /// the source job's name.
        /// </summary>
        private static void BuildJobBase(AQuaJob job, System.Text.StringBuilder sb)
        {
            AppendConfigBlockHeader(sb, "Basic Job Parameters");
            // String concatenation turns a null name into an empty value after the equals sign
            // rather than failing.
            sb.AppendLine("job.jobname = " + job.JobName);
        }

        /// <summary>
        /// Sets JobSpec properties other than the service switches, one key per call. It is
        /// internal, so other code in the assembly can apply a single jobspec item without going
        /// through ApplyConfigItems.
        /// </summary>
        internal static void ApplyJobSpec(AQuaJob job, ConfigFileItem item)
        {
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobspec.settingsid":
                    // Integer keys go through TryIntValue, which turns a value that does not parse
                    // into an error naming the key.
                    job.JobSpec.SettingsID = TryIntValue(item);
                    return;
                case "jobspec.noncassmode":
                    job.JobSpec.NonCASSMode = item.BooleanValue;
                    return;
                case "jobspec.dsfproctype":
                    job.JobSpec.DSFProctype = item.StringValue;
                    return;
                case "jobspec.dsfreport":
                    job.JobSpec.DSFReport = item.StringValue;
                    // This case ends with break rather than return; nothing follows the switch, so
                    // the effect is the same.
                    break;
                case "jobspec.dsfpaf":
                    job.JobSpec.DSFPaf = item.StringValue;
                    return;
                case "jobspec.propercase":
                    job.JobSpec.Propercase = item.StringValue;
                    return;
                case "jobspec.linelen":
                    job.JobSpec.Linelen = TryIntValue(item);
                    return;
                case "jobspec.estimatedquantity":
                    job.JobSpec.EstimatedQuantity = TryIntValue(item);
                    return;
                case "jobspec.tolerance":
                    // Tolerance must be zero or more. A negative value fails with the same message
                    // as text that is not a number.
                    job.JobSpec.Tolerance = TryNonnegativeDecimalValue(item);
                    return;
                case "jobspec.duedate":
                    // DueDate is read as a mailing date, so the relative words accepted by
                    // TryMailingDateValue work here as well as an explicit date.
                    job.JobSpec.DueDate = TryMailingDateValue(item);
                    return;
                case "jobspec.custsoftwareid":
                    job.JobSpec.CustSoftwareID = TryIntValue(item);
                    return;
                case "jobspec.custsoftware":
                    job.JobSpec.CustSoftware = item.StringValue;
                    return;
                case "jobspec.outformatid":
                    job.JobSpec.OutFormatID = TryIntValue(item);
                    return;
                case "jobspec.outformat":
                    job.JobSpec.OutFormat = item.StringValue;
                    return;
                case "jobspec.shipmethodid":
                    job.JobSpec.ShipMethodID = TryIntValue(item);
                    return;
                case "jobspec.customjob":
                    // A customjob key placed after customtext can switch CustomJob back off while
                    // leaving CustomText in place.
                    job.JobSpec.CustomJob = item.BooleanValue;
                    return;
                case "jobspec.customtext":
                    // An empty customtext is ignored. Any non-empty text also forces CustomJob on,
                    // unless a jobspec.customjob=false appears later in the file.
                    if (item.StringValue.Length <= 0) return;
                    job.JobSpec.CustomJob = true;
                    job.JobSpec.CustomText = item.StringValue;
                    return;
                case "jobspec.automated":
                    job.JobSpec.Automated = item.BooleanValue;
                    return;
                case "jobspec.barcodetypeid":
                    // barcodetypeid and barcodetype set two different properties, BarcodeTypeID
                    // and BarcodeTypeCode. The Build methods write only the code form.
                    job.JobSpec.BarcodeTypeID = TryIntValue(item);
                    return;
                case "jobspec.barcodetype":
                    job.JobSpec.BarcodeTypeCode = item.StringValue;
                    return;
                case "jobspec.geocode":
                    job.JobSpec.Geocode = item.BooleanValue;
                    return;
                case "jobspec.geolevel":
                    job.JobSpec.GeoLevel = item.StringValue;
                    return;

                // Service options are applied by ApplyJobServices
                case "jobspec.docass":
                case "jobspec.dotele":
                case "jobspec.docoa":
                case "jobspec.dodsf":
                case "jobspec.dosuppress":
                case "jobspec.domatch":
                case "jobspec.dolabel":
                case "jobspec.docertifiedmail":
                case "jobspec.dopresort":
                case "jobspec.aptappend":
                case "jobspec.dsf":
                case "jobspec.aac":
                    // Returning here keeps these keys out of the default error. Their values were
                    // already taken by ApplyJobServices before the main loop began.
                    return;

                default:
                    // Unknown jobspec keys are reported here, even though ApplyJobServices passed
                    // over them without complaint.
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        /// <summary>
        /// Writes input file, output, geocode and DSF settings. The input settings use jobfile.*
        /// keys, which ApplyJobFile sends to the supplement, so on read-back they do not reach the
        /// target job directly.
        /// </summary>
        private static void BuildJobSpec(AQuaJob job, System.Text.StringBuilder sb)
        {
            AppendConfigBlockHeader(sb, "Basic Job Parameters - Input");
            // Input file settings are written only when the job has a file record, and each
            // setting only when it is non-blank.
            if (job.JobFile != null)
            {
                // IsNonblank comes from the TypeExtensions namespace. A blank setting produces no
                // line at all rather than a key with an empty value.
                if (job.JobFile.InputFormat.IsNonblank())
                {
                    sb.AppendLine("# You can optionally tell us more about the input file to force specific behavior.");
                    sb.AppendLine("jobfile.inputformat = " + job.JobFile.InputFormat);
                }
                if (job.JobFile.InputHasHeader.IsNonblank())
                {
                    sb.AppendLine("jobfile.inputhasheader = " + job.JobFile.InputHasHeader);
                }

                if (job.JobFile.InputLayout.IsNonblank())
                {
                    sb.AppendLine("jobfile.inputlayout = " + job.JobFile.InputLayout);
                }

                if (job.JobFile.FieldDefs.IsNonblank())
                {
                    sb.AppendLine("jobfile.fielddefs = " + job.JobFile.FieldDefs);
                }
            }

            sb.AppendLine("# Set your quantity in the configuration or in the parameters");
            // Quantity is emitted commented out. A built file therefore never fixes the quantity,
            // and it has to be supplied per run.
            sb.AppendLine("#jobspec.estimatedquantity = ");
            // Tolerance is always written, including when it is zero.
            sb.AppendLine($"jobspec.tolerance = {job.JobSpec.Tolerance}");

            AppendConfigBlockHeader(sb, "Basic Job Parameters - Output");
            // The output format is written from OutFormatShort. On read-back, jobspec.outformat
            // assigns the value to OutFormat.
            sb.AppendLine("jobspec.outformat = " + job.JobSpec.OutFormatShort);
            // Propercase is always written, with an empty value when it is null.
            sb.AppendLine("jobspec.propercase = " + job.JobSpec.Propercase);
            // A line length of zero or less is treated as unset and is not written.
            if (job.JobSpec.Linelen > 0)
            {
                // Interpolation writes the integer as plain digits.
                sb.AppendLine($"jobspec.linelen = {job.JobSpec.Linelen}");
            }


            // Geocode settings appear only when geocoding is on, so a built file never carries
            // geocode = False and read-back leaves the target's geocode flag as it was in that
            // case.
            if (job.JobSpec.Geocode)
            {
                AppendConfigBlockHeader(sb, "Geocode Parameters");
                sb.AppendLine($"jobspec.geocode = {job.JobSpec.Geocode}");
                sb.AppendLine("jobspec.geolevel = " + job.JobSpec.GeoLevel);
            }

            // The DSF detail keys follow the DoDSF switch already written in the service block.
            if (job.JobSpec.DoDSF)
            {
                AppendConfigBlockHeader(sb, "DSF2 Parameters");
                sb.AppendLine("jobspec.dsfproctype = " + job.JobSpec.DSFProctype);
                sb.AppendLine("jobspec.dsfreport = " + job.JobSpec.DSFReport);
                sb.AppendLine("jobspec.dsfpaf = " + job.JobSpec.DSFPaf);
            }
        }

        /// <summary>
        /// Each line here is conditional, so a job with Automated on and CustomJob and AptAppend
        /// off adds nothing to the file at this point.
        /// </summary>
        private static void BuildAdvancedJobSpec(AQuaJob job, System.Text.StringBuilder sb)
        {
            // Automated is written only when it is false, so a built file only ever carries the
            // non-default case.
            if (!job.JobSpec.Automated)
            {
                sb.AppendLine($"jobspec.automated = {job.JobSpec.Automated}");
            }

            // Custom text is written only while CustomJob is on. On read-back a non-empty
            // customtext line would turn CustomJob on by itself as well.
            if (job.JobSpec.CustomJob)
            {
                sb.AppendLine($"jobspec.customjob = {job.JobSpec.CustomJob}");
                sb.AppendLine("jobspec.customtext = " + job.JobSpec.CustomText);
            }

            // AptAppend is written only when on. On read-back it is taken by ApplyJobServices,
            // which keeps the target job's value when the key is absent.
            if (job.JobSpec.AptAppend)
            {
                sb.AppendLine($"jobspec.aptappend = {job.JobSpec.AptAppend}");
            }
        }

        /// <summary>
        /// Payment keys are applied with no service gate. BuildConfig writes none of them, so they
        /// reach a job only from files that include them by other means.
        /// </summary>
        private static void ApplyJobPayment(AQuaJob job, ConfigFileItem item)
        {
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobpayment.paymethodid":
                    // The pay method can be given by id and by name; each key sets its own
                    // property and neither is derived from the other here.
                    job.JobPayment.PayMethodID = TryIntValue(item);
                    return;
                case "jobpayment.paymethod":
                    job.JobPayment.PayMethod = item.StringValue;
                    return;
                case "jobpayment.secondarypayid":
                    job.JobPayment.SecondaryPayID = TryIntValue(item);
                    return;
                case "jobpayment.billingremark":
                    job.JobPayment.BillingRemark = item.StringValue;
                    return;
                default:
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        /// <summary>
        /// Reached only when DoCASS is true. Several settings accept more than one key name, and
        /// every alias writes the same property, so the last of them in the file wins.
        /// </summary>
        private static void ApplyJobCass(AQuaJob job, ConfigFileItem item)
        {
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobcass.swaplines":
                    job.JobCASS.Swaplines = item.BooleanValue;
                    return;
                case "jobcass.proctype":
                    job.JobCASS.Proctype = item.StringValue;
                    return;
                case "jobcass.addcityx":
                    job.JobCASS.AddCityX = item.BooleanValue;
                    return;
                case "jobcass.ziptype":
                    job.JobCASS.ZIPType = item.StringValue;
                    return;
                case "jobcass.addzip5":
                    job.JobCASS.AddZIP5 = item.BooleanValue;
                    return;
                case "jobcass.addzip4":
                    job.JobCASS.AddZIP4 = item.BooleanValue;
                    return;
                case "jobcass.adddlvpnt":
                    job.JobCASS.AddDlvPnt = item.BooleanValue;
                    return;
                case "jobcass.addchkdgt":
                    job.JobCASS.AddChkDgt = item.BooleanValue;
                    return;
                case "jobcass.addcrrt":
                    job.JobCASS.AddCrrt = item.BooleanValue;
                    return;
                case "jobcass.addlot":
                    job.JobCASS.AddLOT = item.BooleanValue;
                    return;
                case "jobcass.addurban":
                    job.JobCASS.AddUrban = item.BooleanValue;
                    return;
                case "jobcass.addcntyno":
                    job.JobCASS.AddCntyNo = item.BooleanValue;
                    return;
                case "jobcass.addcntynam":
                    job.JobCASS.AddCntyNam = item.BooleanValue;
                    return;
                case "jobcass.addfips":
                    job.JobCASS.AddFIPS = item.BooleanValue;
                    return;
                case "jobcass.addrectype":
                    job.JobCASS.AddRectype = item.BooleanValue;
                    return;
                case "jobcass.adddpv":
                    job.JobCASS.AddDPV = item.BooleanValue;
                    return;
                case "jobcass.adddpvnew":
                // adddpvnew, adddpvadv and adddpvadvanced are three names for AddDPVNew;
                // BuildJobCass writes the adddpvadv form.
                case "jobcass.adddpvadv":
                case "jobcass.adddpvadvanced":
                    job.JobCASS.AddDPVNew = item.BooleanValue;
                    return;
                case "jobcass.addews":
                    job.JobCASS.AddEWS = item.BooleanValue;
                    return;
                case "jobcass.adderrcode":
                    job.JobCASS.AddErrCode = item.BooleanValue;
                    return;
                case "jobcass.acereport":
                // acereport and zip4report both set ZIP4Report; a built file uses zip4report.
                case "jobcass.zip4report":
                    job.JobCASS.ZIP4Report = item.StringValue;
                    return;
                case "jobcass.addcongdist":
                    job.JobCASS.AddCongDist = item.BooleanValue;
                    return;
                default:
                    // Unknown jobcass keys are reported only here, which is reached only with CASS
                    // on.
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        private static void BuildJobCass(AQuaJob job, System.Text.StringBuilder sb)
        {
            // Returning before the banner means a job with CASS off gets no ZIP + 4 section at
            // all, and read-back leaves the target's CASS settings untouched.
            if (!job.JobSpec.DoCASS) return;

            AppendConfigBlockHeader(sb, "ZIP + 4 Parameters");
            sb.AppendLine("jobcass.proctype = " + job.JobCASS.Proctype);
            sb.AppendLine("jobcass.zip4report = " + job.JobCASS.ZIP4Report);
            sb.AppendLine($"jobcass.swaplines = {job.JobCASS.Swaplines}");
            sb.AppendLine("jobcass.ziptype = " + job.JobCASS.ZIPType);
            // The individual append flags are written only for the CLONE or C process types. For
            // other types the file carries just the four basic settings.
            if (job.JobCASS.Proctype == "CLONE" || job.JobCASS.Proctype == "C")
            {
                // The process type comparison above is exact and case-sensitive, so a stored
                // lower-case value writes only the four basic settings.
                sb.AppendLine($"jobcass.addcityx = {job.JobCASS.AddCityX}");
                sb.AppendLine($"jobcass.addzip5 = {job.JobCASS.AddZIP5}");
                sb.AppendLine($"jobcass.addzip4 = {job.JobCASS.AddZIP4}");
                sb.AppendLine($"jobcass.adddlvpnt = {job.JobCASS.AddDlvPnt}");
                sb.AppendLine($"jobcass.addchkdgt = {job.JobCASS.AddChkDgt}");
                sb.AppendLine($"jobcass.addcrrt = {job.JobCASS.AddCrrt}");
                sb.AppendLine($"jobcass.addlot = {job.JobCASS.AddLOT}");
                sb.AppendLine($"jobcass.addurban = {job.JobCASS.AddUrban}");
                sb.AppendLine($"jobcass.addcntyno = {job.JobCASS.AddCntyNo}");
                sb.AppendLine($"jobcass.addcntynam = {job.JobCASS.AddCntyNam}");
                sb.AppendLine($"jobcass.addfips = {job.JobCASS.AddFIPS}");
                sb.AppendLine($"jobcass.addrectype = {job.JobCASS.AddRectype}");
                sb.AppendLine($"jobcass.adddpv = {job.JobCASS.AddDPV}");
                // Written under the adddpvadv alias, which ApplyJobCass maps back to AddDPVNew.
                sb.AppendLine($"jobcass.adddpvadv = {job.JobCASS.AddDPVNew}");
                sb.AppendLine($"jobcass.addews = {job.JobCASS.AddEWS}");
                sb.AppendLine($"jobcass.adderrcode = {job.JobCASS.AddErrCode}");
                sb.AppendLine($"jobcass.addcongdist = {job.JobCASS.AddCongDist}");
            }
        }

        /// <summary>
        /// Reached only with COA on. std and mktg are two names for Std, pcoa and propcoa are two
        /// names for PropCoa, and the three DPV names all set AddDPVNew.
        /// </summary>
        private static void ApplyJobCoa(AQuaJob job, ConfigFileItem item)
        {
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobcoa.listowner":
                    job.JobCOA.ListOwner = item.StringValue;
                    return;
                case "jobcoa.listname":
                    job.JobCOA.ListName = item.StringValue;
                    return;
                case "jobcoa.coapaf":
                    job.JobCOA.COAPaf = item.StringValue;
                    return;
                case "jobcoa.coaservice":
                    job.JobCOA.COAService = item.StringValue;
                    return;
                case "jobcoa.proctype":
                    job.JobCOA.Proctype = item.StringValue;
                    return;
                case "jobcoa.doiml":
                    job.JobCOA.DoIML = item.BooleanValue;
                    return;
                case "jobcoa.first":
                    job.JobCOA.First = item.BooleanValue;
                    return;
                case "jobcoa.per":
                    job.JobCOA.Per = item.BooleanValue;
                    return;
                case "jobcoa.std":
                case "jobcoa.mktg":
                    job.JobCOA.Std = item.BooleanValue;
                    return;
                case "jobcoa.psvc":
                    job.JobCOA.PSvc = item.BooleanValue;
                    return;
                case "jobcoa.mailingzip":
                    job.JobCOA.MailingZIP = item.StringValue;
                    return;
                case "jobcoa.buyercompany":
                    job.JobCOA.BuyerCompany = item.StringValue;
                    return;
                case "jobcoa.nixies":
                    job.JobCOA.Nixies = item.StringValue;
                    return;
                case "jobcoa.coareport":
                    job.JobCOA.COAReport = item.StringValue;
                    return;
                case "jobcoa.noprintrpt":
                    job.JobCOA.NoPrintRpt = item.BooleanValue;
                    return;
                case "jobcoa.adddpvnew":
                case "jobcoa.adddpvadv":
                case "jobcoa.adddpvadvanced":
                    // Same three aliases as in the CASS section, here setting the COA part's own
                    // AddDPVNew.
                    job.JobCOA.AddDPVNew = item.BooleanValue;
                    return;
                case "jobcoa.addcongdist":
                    job.JobCOA.AddCongDist = item.BooleanValue;
                    return;
                case "jobcoa.pcoa":
                case "jobcoa.propcoa":
                    job.JobCOA.PropCoa = item.BooleanValue;
                    return;
                default:
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        private static void BuildJobCoa(AQuaJob job, System.Text.StringBuilder sb)
        {
            // With COA off no NCOALink section is written, so read-back leaves the target's COA
            // settings as they were.
            if (!job.JobSpec.DoCOA) return;

            AppendConfigBlockHeader(sb, "NCOALink Parameters");
            sb.AppendLine("jobcoa.coapaf = " + job.JobCOA.COAPaf);
            sb.AppendLine("jobcoa.coaservice = " + job.JobCOA.COAService);
            sb.AppendLine("jobcoa.proctype = " + job.JobCOA.Proctype);
            sb.AppendLine($"jobcoa.doiml = {job.JobCOA.DoIML}");
            sb.AppendLine("jobcoa.nixies = " + job.JobCOA.Nixies);
            sb.AppendLine("jobcoa.coareport = " + job.JobCOA.COAReport);
            // The DPV and congressional district flags are written only for process type C.
            if (job.JobCOA.Proctype == "C")
            {
                // The comparison with "C" is case-sensitive; the blank line only groups these two
                // flags in the output.
                sb.AppendLine();
                sb.AppendLine($"jobcoa.adddpvadv = {job.JobCOA.AddDPVNew}");
                sb.AppendLine($"jobcoa.addcongdist = {job.JobCOA.AddCongDist}");
            }

            // The leading \r\n inside the string adds a blank line before the comment line, and
            // AppendLine then ends that line with Environment.NewLine.
            sb.AppendLine("\r\n#USPS Required Information");
            sb.AppendLine($"jobcoa.first = {job.JobCOA.First}");
            sb.AppendLine($"jobcoa.per = {job.JobCOA.Per}");
            // Std is written under the mktg key. ApplyJobCoa accepts both jobcoa.std and
            // jobcoa.mktg for the same property.
            sb.AppendLine($"jobcoa.mktg = {job.JobCOA.Std}");
            sb.AppendLine($"jobcoa.psvc = {job.JobCOA.PSvc}");
            sb.AppendLine("jobcoa.mailingzip = " + job.JobCOA.MailingZIP);
            sb.AppendLine("jobcoa.buyercompany = " + job.JobCOA.BuyerCompany);
            // PropCoa is written only when it is on.
            if (job.JobCOA.PropCoa)
            {
                sb.AppendLine();
                // Written under the pcoa alias, which ApplyJobCoa maps back to PropCoa.
                sb.AppendLine($"jobcoa.pcoa = {job.JobCOA.PropCoa}");
            }
        }

        /// <summary>
        /// Reached only when DoCertifiedMail is true. Drop and pickup dates use the mailing-date
        /// parser, weights and thickness must be non-negative, and several properties accept two
        /// key names.
        /// </summary>
        internal static void ApplyJobCertifiedMail(AQuaJob job, ConfigFileItem item)
        {
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobcertifiedmail.dropdate":
                    // The drop date accepts relative words as well as explicit dates, because it
                    // goes through TryMailingDateValue.
                    job.JobCertifiedMail.DropDate = TryMailingDateValue(item);
                    return;
                case "jobcertifiedmail.entryfacilityzipcode":
                    job.JobCertifiedMail.EntryFacilityZip = item.StringValue;
                    return;
                case "jobcertifiedmail.entryfacilitytype":
                    job.JobCertifiedMail.EntryFacilityType = item.StringValue;
                    return;
                case "jobcertifiedmail.restricteddelivery":
                    job.JobCertifiedMail.RestrictedDelivery = item.BooleanValue;
                    return;
                case "jobcertifiedmail.electronicreturnreceipt":
                    job.JobCertifiedMail.ElectronicReturnReceipt = item.BooleanValue;
                    return;
                case "jobcertifiedmail.mailerid":
                    job.JobCertifiedMail.MailerId = item.StringValue;
                    return;
                case "jobcertifiedmail.ownermailerid":
                    job.JobCertifiedMail.OwnerMailerId = item.StringValue;
                    return;
                case "jobcertifiedmail.piecemailerid":
                    job.JobCertifiedMail.PieceMailerId = item.StringValue;
                    return;
                case "jobcertifiedmail.serialstartingno":
                    job.JobCertifiedMail.SerialStartingNo = item.StringValue;
                    return;
                case "jobcertifiedmail.imbservice":
                    job.JobCertifiedMail.ImbService = item.StringValue;
                    return;
                case "jobcertifiedmail.imbpiecemailerid":
                    job.JobCertifiedMail.ImbPieceMailerId = item.StringValue;
                    return;
                case "jobcertifiedmail.imbserialstartingno":
                    job.JobCertifiedMail.ImbSerialStartingNo = item.StringValue;
                    return;
                case "jobcertifiedmail.imbtraymailerid":
                    job.JobCertifiedMail.ImbTrayMailerId = item.StringValue;
                    return;
                case "jobcertifiedmail.imbtraystartingno":
                    job.JobCertifiedMail.ImbTrayStartingNo = item.StringValue;
                    return;
                case "jobcertifiedmail.imbautoserial":
                    job.JobCertifiedMail.ImbAutoSerial = item.BooleanValue;
                    return;
                case "jobcertifiedmail.thickness":
                    // Thickness and weight must be zero or more; a negative value gives the same
                    // error as non-numeric text.
                    job.JobCertifiedMail.Thickness = TryNonnegativeDecimalValue(item);
                    return;
                case "jobcertifiedmail.weight":
                    job.JobCertifiedMail.Weight = TryNonnegativeDecimalValue(item);
                    return;
                case "jobcertifiedmail.processingcategory":
                    job.JobCertifiedMail.ProcessingCategory = item.StringValue;
                    return;
                case "jobcertifiedmail.containersizeid":
                // containersizeid and ctnsizeid both set CtnSizeId; the Build side writes
                // ctnsizeid.
                case "jobcertifiedmail.ctnsizeid":
                    job.JobCertifiedMail.CtnSizeId = item.StringValue;
                    return;
                case "jobcertifiedmail.owner":
                // owner and ownercompany are the same setting, as are ownername and ownercontact
                // below; a built file uses ownercompany and ownername.
                case "jobcertifiedmail.ownercompany":
                    job.JobCertifiedMail.Owner = item.StringValue;
                    return;
                case "jobcertifiedmail.ownername":
                case "jobcertifiedmail.ownercontact":
                    job.JobCertifiedMail.OwnerContact = item.StringValue;
                    return;
                case "jobcertifiedmail.owneraddress":
                    job.JobCertifiedMail.OwnerAddress = item.StringValue;
                    return;
                case "jobcertifiedmail.owneraddress2":
                    job.JobCertifiedMail.OwnerAddress2 = item.StringValue;
                    return;
                case "jobcertifiedmail.ownercity":
                    job.JobCertifiedMail.OwnerCity = item.StringValue;
                    return;
                case "jobcertifiedmail.ownerstate":
                    job.JobCertifiedMail.OwnerState = item.StringValue;
                    return;
                case "jobcertifiedmail.ownerzip":
                    job.JobCertifiedMail.OwnerZip = item.StringValue;
                    return;
                case "jobcertifiedmail.permitholder":
                    job.JobCertifiedMail.PermitHolder = item.StringValue;
                    return;
                case "jobcertifiedmail.permitaddress":
                    job.JobCertifiedMail.PermitAddress = item.StringValue;
                    return;
                case "jobcertifiedmail.permitaddress2":
                    job.JobCertifiedMail.PermitAddress2 = item.StringValue;
                    return;
                case "jobcertifiedmail.permitcity":
                    job.JobCertifiedMail.PermitCity = item.StringValue;
                    return;
                case "jobcertifiedmail.permitstate":
                    job.JobCertifiedMail.PermitState = item.StringValue;
                    return;
                case "jobcertifiedmail.permitzip":
                    job.JobCertifiedMail.PermitZip = item.StringValue;
                    return;
                case "jobcertifiedmail.permitphone":
                    job.JobCertifiedMail.PermitPhone = item.StringValue;
                    return;
                case "jobcertifiedmail.payment":
                    job.JobCertifiedMail.Payment = item.StringValue;
                    return;
                case "jobcertifiedmail.permitno":
                    job.JobCertifiedMail.PermitNo = item.StringValue;
                    return;
                case "jobcertifiedmail.meterserial":
                    job.JobCertifiedMail.MeterSerialNo = item.StringValue;
                    return;
                case "jobcertifiedmail.paymentaccountzip":
                    job.JobCertifiedMail.PaymentAccountZip = item.StringValue;
                    return;
                case "jobcertifiedmail.returnname":
                    job.JobCertifiedMail.ReturnName = item.StringValue;
                    return;
                case "jobcertifiedmail.returnaddress":
                    job.JobCertifiedMail.ReturnAddress = item.StringValue;
                    return;
                case "jobcertifiedmail.returncity":
                    job.JobCertifiedMail.ReturnCity = item.StringValue;
                    return;
                case "jobcertifiedmail.returnstate":
                    job.JobCertifiedMail.ReturnState = item.StringValue;
                    return;
                case "jobcertifiedmail.returnzip":
                    job.JobCertifiedMail.ReturnZip = item.StringValue;
                    return;
                case "jobcertifiedmail.maildatid":
                    job.JobCertifiedMail.MailDatId = item.StringValue;
                    return;
                case "jobcertifiedmail.maildatautoid":
                    job.JobCertifiedMail.MailDatAutoid = item.BooleanValue;
                    return;
                case "jobcertifiedmail.analyst":
                    job.JobCertifiedMail.Analyst = item.StringValue;
                    return;
                case "jobcertifiedmail.analystphone":
                    job.JobCertifiedMail.AnalystPhone = item.StringValue;
                    return;
                case "jobcertifiedmail.analystemail":
                    job.JobCertifiedMail.AnalystEmail = item.StringValue;
                    return;
                case "jobcertifiedmail.edocsendercrid":
                    job.JobCertifiedMail.eDocSenderCRID = item.StringValue;
                    return;
                case "jobcertifiedmail.uspspickup":
                    job.JobCertifiedMail.UspsPickup = item.BooleanValue;
                    return;
                case "jobcertifiedmail.uspspickupdatetime":
                // uspspickupdatetime and scheduledship both set UspsPickupDatetime, and both
                // accept relative words.
                case "jobcertifiedmail.scheduledship":
                    job.JobCertifiedMail.UspsPickupDatetime = TryMailingDateValue(item);
                    return;
                case "jobcertifiedmail.postagepaymentoption":
                // Both spellings set PostagePaymentOption; the built file uses the shorter one.
                case "jobcertifiedmail.postagepaymentoptioncode":
                    job.JobCertifiedMail.PostagePaymentOption = item.StringValue;
                    return;
                case "jobcertifiedmail.paymentaccountno":
                    job.JobCertifiedMail.PaymentAccountNo = item.StringValue;
                    return;
                case "jobcertifiedmail.firmbook":
                    job.JobCertifiedMail.FirmBook = item.StringValue;
                    return;
                case "jobcertifiedmail.firmbookid":
                    job.JobCertifiedMail.FirmBookId = item.StringValue;
                    return;
                case "jobcertifiedmail.firmbookautoid":
                    job.JobCertifiedMail.FirmBookAutoid = item.BooleanValue;
                    return;
                case "jobcertifiedmail.coversheet":
                    job.JobCertifiedMail.CoverSheet = item.StringValue;
                    return;
                default:
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        private static void BuildJobCertifiedMail(AQuaJob job, System.Text.StringBuilder sb)
        {
            // With certified mail off the whole section is skipped, so read-back leaves those
            // settings on the target job unchanged.
            if (!job.JobSpec.DoCertifiedMail) return;

            AppendConfigBlockHeader(sb, "Certified Mail Parameters");
            sb.AppendLine("# Set your drop date in the configuration (using Today, Tomorrow, Nextweekday, or a date)");
            // The drop date is written commented out, so each run must set it. TryMailingDateValue
            // accepts the words shown in the hint as well as a date.
            sb.AppendLine("#jobcertifiedmail.dropdate = ");
            // Entry facility, restricted delivery and return receipt are always written once the
            // section is on.
            sb.AppendLine("jobcertifiedmail.entryfacilityzipcode = " + job.JobCertifiedMail.EntryFacilityZip);
            sb.AppendLine("jobcertifiedmail.entryfacilitytype = " + job.JobCertifiedMail.EntryFacilityType);
            sb.AppendLine($"jobcertifiedmail.restricteddelivery = {job.JobCertifiedMail.RestrictedDelivery}");
            sb.AppendLine($"jobcertifiedmail.electronicreturnreceipt = {job.JobCertifiedMail.ElectronicReturnReceipt}");

            sb.AppendLine();
            sb.AppendLine("jobcertifiedmail.mailerid = " + job.JobCertifiedMail.MailerId);
            sb.AppendLine("jobcertifiedmail.ownermailerid = " + job.JobCertifiedMail.OwnerMailerId);
            sb.AppendLine("jobcertifiedmail.piecemailerid = " + job.JobCertifiedMail.PieceMailerId);
            sb.AppendLine("jobcertifiedmail.serialstartingno = " + job.JobCertifiedMail.SerialStartingNo);
            // The barcode type is written here only when presort is off. With presort on,
            // BuildJobPresort writes it in its Intelligent Mail block, which keeps the key from
            // appearing twice.
            if (!job.JobSpec.DoPresort)
            {
                // Written under the jobspec prefix inside this section. On read-back it is routed
                // by prefix to ApplyJobSpec, so its position in the file does not matter.
                sb.AppendLine("jobspec.barcodetype = " + job.JobSpec.BarcodeTypeCode);
            }
            // The IMb block is written only when a piece mailer id exists.
            if (job.JobCertifiedMail.ImbPieceMailerId.IsNonblank())
            {
                sb.AppendLine();
                sb.AppendLine("jobcertifiedmail.imbservice = " + job.JobCertifiedMail.ImbService);
                sb.AppendLine("jobcertifiedmail.imbpiecemailerid = " + job.JobCertifiedMail.ImbPieceMailerId);
                sb.AppendLine("jobcertifiedmail.imbtraymailerid = " + job.JobCertifiedMail.ImbTrayMailerId);
                // ImbAutoSerial is written as True or False, and the commented starting-number
                // lines below depend on it.
                sb.AppendLine($"jobcertifiedmail.imbautoserial = {job.JobCertifiedMail.ImbAutoSerial}");
                // Starting numbers are offered as commented-out keys only when serials are not
                // auto-assigned.
                if (!job.JobCertifiedMail.ImbAutoSerial)
                {
                    sb.AppendLine("#jobcertifiedmail.imbserialstartingno = ");
                    sb.AppendLine("#jobcertifiedmail.imbtraystartingno = ");
                }
            }

            sb.AppendLine();
            // Thickness and weight are written even when zero.
            sb.AppendLine($"jobcertifiedmail.thickness = {job.JobCertifiedMail.Thickness}");
            sb.AppendLine($"jobcertifiedmail.weight = {job.JobCertifiedMail.Weight}");
            sb.AppendLine("jobcertifiedmail.processingcategory = " + job.JobCertifiedMail.ProcessingCategory);
            // Written under ctnsizeid, one of the two names ApplyJobCertifiedMail accepts for
            // CtnSizeId.
            sb.AppendLine("jobcertifiedmail.ctnsizeid = " + job.JobCertifiedMail.CtnSizeId);

            sb.AppendLine();
            // Owner and OwnerContact are written under ownercompany and ownername, which the
            // reader maps back to the same properties.
            sb.AppendLine("jobcertifiedmail.ownercompany = " + job.JobCertifiedMail.Owner);
            sb.AppendLine("jobcertifiedmail.ownername = " + job.JobCertifiedMail.OwnerContact);
            sb.AppendLine("jobcertifiedmail.owneraddress = " + job.JobCertifiedMail.OwnerAddress);
            sb.AppendLine("jobcertifiedmail.owneraddress2 = " + job.JobCertifiedMail.OwnerAddress2);
            sb.AppendLine("jobcertifiedmail.ownercity = " + job.JobCertifiedMail.OwnerCity);
            sb.AppendLine("jobcertifiedmail.ownerstate = " + job.JobCertifiedMail.OwnerState);
            sb.AppendLine("jobcertifiedmail.ownerzip = " + job.JobCertifiedMail.OwnerZip);

            sb.AppendLine();
            sb.AppendLine("jobcertifiedmail.permitholder = " + job.JobCertifiedMail.PermitHolder);
            sb.AppendLine("jobcertifiedmail.permitaddress = " + job.JobCertifiedMail.PermitAddress);
            sb.AppendLine("jobcertifiedmail.permitaddress2 = " + job.JobCertifiedMail.PermitAddress2);
            sb.AppendLine("jobcertifiedmail.permitcity = " + job.JobCertifiedMail.PermitCity);
            sb.AppendLine("jobcertifiedmail.permitstate = " + job.JobCertifiedMail.PermitState);
            sb.AppendLine("jobcertifiedmail.permitzip = " + job.JobCertifiedMail.PermitZip);
            sb.AppendLine("jobcertifiedmail.permitphone = " + job.JobCertifiedMail.PermitPhone);

            sb.AppendLine();
            sb.AppendLine("jobcertifiedmail.payment = " + job.JobCertifiedMail.Payment);
            sb.AppendLine("jobcertifiedmail.permitno = " + job.JobCertifiedMail.PermitNo);
            sb.AppendLine("jobcertifiedmail.meterserial = " + job.JobCertifiedMail.MeterSerialNo);
            sb.AppendLine("jobcertifiedmail.paymentaccountzip = " + job.JobCertifiedMail.PaymentAccountZip);

            // With no Mail.dat id and no auto id, the return address block is written. Otherwise
            // the Mail.dat, pickup, payment and firm book block is written instead. The two blocks
            // are never written together.
            if (job.JobCertifiedMail.MailDatId.IsBlank() && job.JobCertifiedMail.MailDatAutoid == false)
            {
                sb.AppendLine();
                sb.AppendLine("jobcertifiedmail.returnname = " + job.JobCertifiedMail.ReturnName);
                sb.AppendLine("jobcertifiedmail.returnaddress = " + job.JobCertifiedMail.ReturnAddress);
                sb.AppendLine("jobcertifiedmail.returncity = " + job.JobCertifiedMail.ReturnCity);
                sb.AppendLine("jobcertifiedmail.returnstate = " + job.JobCertifiedMail.ReturnState);
                sb.AppendLine("jobcertifiedmail.returnzip = " + job.JobCertifiedMail.ReturnZip);
            }
            else
            {
                sb.AppendLine();
                // When the id is not auto-assigned, a placeholder is written rather than the
                // stored id, so each run must supply a unique one.
                if (job.JobCertifiedMail.MailDatAutoid == false)
                {
                    sb.AppendLine("# Set a unique ID if you are not auto assigning one");
                    sb.AppendLine("#jobcertifiedmail.maildatid = ");
                }
                // The auto-id flag is written in this whole branch; when it is True no maildatid
                // placeholder appears above it.
                sb.AppendLine($"jobcertifiedmail.maildatautoid = {job.JobCertifiedMail.MailDatAutoid}");
                sb.AppendLine("jobcertifiedmail.analyst = " + job.JobCertifiedMail.Analyst);
                sb.AppendLine("jobcertifiedmail.analystphone = " + job.JobCertifiedMail.AnalystPhone);
                sb.AppendLine("jobcertifiedmail.analystemail = " + job.JobCertifiedMail.AnalystEmail);
                sb.AppendLine("jobcertifiedmail.edocsendercrid = " + job.JobCertifiedMail.eDocSenderCRID);
                sb.AppendLine();
                sb.AppendLine($"jobcertifiedmail.uspspickup = {job.JobCertifiedMail.UspsPickup}");
                // The pickup time placeholder appears only when pickup is on. It stays commented
                // out, so the pickup time must be set for each run.
                if (job.JobCertifiedMail.UspsPickup)
                {
                    sb.AppendLine("# Set your pickup date and time");
                    sb.AppendLine("#jobcertifiedmail.uspspickupdatetime = ");
                }

                sb.AppendLine();
                sb.AppendLine("jobcertifiedmail.postagepaymentoption = " + job.JobCertifiedMail.PostagePaymentOption);
                sb.AppendLine("jobcertifiedmail.paymentaccountno = " + job.JobCertifiedMail.PaymentAccountNo);

                sb.AppendLine();
                sb.AppendLine("jobcertifiedmail.firmbook = " + job.JobCertifiedMail.FirmBook);
                // The firm book id follows the same pattern as the Mail.dat id: a commented
                // placeholder unless it is auto-assigned.
                if (job.JobCertifiedMail.FirmBookAutoid == false)
                {
                    sb.AppendLine("# Set a unique ID if you are not auto assigning one");
                    sb.AppendLine("#jobcertifiedmail.firmbookid = ");
                }

                sb.AppendLine($"jobcertifiedmail.firmbookautoid = {job.JobCertifiedMail.FirmBookAutoid}");
            }

            sb.AppendLine();
            // The cover sheet is written in every case once the section is on.
            sb.AppendLine("jobcertifiedmail.coversheet = " + job.JobCertifiedMail.CoverSheet);
        }
        /// <summary>
        /// Maps each jobpresort.* key to the property named in its trailing comment. Numeric values
        /// go through TryIntValue or TryNonnegativeDecimalValue, and dates through TryDateValue or
        /// TryMailingDateValue. Bad values raise ConfigValueException naming the key.
        /// </summary>
        internal static void ApplyJobPresort(AQRemote remote, AQuaJob job, ConfigFileItem item)
        {
            // Reached only with DoPresort on. Every case is matched on the lower-cased key, so
            // capitalisation in the file does not matter.
            switch (item.KeyName.ToLowerInvariant())
            {
                // Annotated with Parent Class's property name
                case "jobpresort.reportsonly":                        // ReportsOnly
                    job.JobPresort.ReportsOnly = item.BooleanValue;
                    return;
                case "jobpresort.mailclass":                          // Mailclass
                    job.JobPresort.Mailclass = item.StringValue;
                    return;
                case "jobpresort.peradvpct":                          // PerAdvpct
                    // The percentage is read as a decimal; only negative values are refused, so
                    // values above 100 pass here.
                    job.JobPresort.PerAdvpct = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.pernews":                            // PerNews
                    job.JobPresort.PerNews = item.BooleanValue;
                    return;
                case "jobpresort.perincounty":                        // PerInCounty
                    job.JobPresort.PerInCounty = item.BooleanValue;
                    return;
                case "jobpresort.percountyno":                        // PerCountyNo
                    job.JobPresort.PerCountyNo = item.StringValue;
                    return;
                case "jobpresort.perfirmpkg":                         // PerFirmPkg
                    job.JobPresort.PerFirmPkg = item.BooleanValue;
                    return;
                case "jobpresort.perminfirmpkg":                      // PerMinFirmPkg
                    job.JobPresort.PerMinFirmPkg = TryIntValue(item);
                    return;
                case "jobpresort.perpublisher":                       // PerPublisher
                    job.JobPresort.PerPublisher = item.StringValue;
                    return;
                case "jobpresort.perphone":                           // PerPhone
                    job.JobPresort.PerPhone = item.StringValue;
                    return;
                case "jobpresort.pername":                            // PerName
                    job.JobPresort.PerName = item.StringValue;
                    return;
                case "jobpresort.pernumber":                          // PerNumber
                    job.JobPresort.PerNumber = item.StringValue;
                    return;
                case "jobpresort.pereditioncode":                     // PerEditionCode
                    job.JobPresort.PerEditionCode = item.StringValue;
                    return;
                case "jobpresort.perissuedate":                       // PerIssueDate
                    // Issue date goes through TryDateValue, which passes false for
                    // allowTemporalNouns, whereas drop date below passes true.
                    job.JobPresort.PerIssueDate = TryDateValue(item);
                    return;
                case "jobpresort.perfreq":                            // PerFreq
                    job.JobPresort.PerFreq = TryIntValue(item);
                    return;
                case "jobpresort.pervolumeno":                        // PerVolumeNo
                    job.JobPresort.PerVolumeNo = item.StringValue;
                    return;
                case "jobpresort.perissueno":                         // PerIssueNo
                    job.JobPresort.PerIssueNo = item.StringValue;
                    return;
                case "jobpresort.mailrate":                           // Mailrate
                    job.JobPresort.Mailrate = item.StringValue;
                    return;
                case "jobpresort.npauthno":                           // NpAuthNo
                    job.JobPresort.NpAuthNo = item.StringValue;
                    return;
                case "jobpresort.height":                             // Height
                    job.JobPresort.Height = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.length":                             // Length
                    job.JobPresort.Length = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.thickness":                          // Thickness
                    job.JobPresort.Thickness = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.weight":                             // Weight
                    job.JobPresort.Weight = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.irregular":                          // Irregular
                    // Irregular and Postcard take integers rather than booleans; BuildJobPresort
                    // writes the stored numbers back as digits.
                    job.JobPresort.Irregular = TryIntValue(item);
                    return;
                case "jobpresort.postcard":                           // Postcard
                    job.JobPresort.Postcard = TryIntValue(item);
                    return;
                case "jobpresort.machparcel":                         // Machparcel
                    job.JobPresort.Machparcel = item.BooleanValue;
                    return;
                case "jobpresort.autolett":                           // Autolett
                    job.JobPresort.Autolett = item.BooleanValue;
                    return;
                case "jobpresort.autoflat":                           // Autoflat
                    job.JobPresort.Autoflat = item.BooleanValue;
                    return;
                case "jobpresort.sortcrrt":                           // SortCrrt
                    job.JobPresort.SortCrrt = item.BooleanValue;
                    return;
                case "jobpresort.crrtminpcs":                         // CrrtMinPcs
                    job.JobPresort.CrrtMinPcs = TryIntValue(item);
                    return;
                case "jobpresort.barcoded":                           // Barcoded
                    job.JobPresort.Barcoded = item.BooleanValue;
                    return;
                case "jobpresort.sortauto":                           // SortAuto
                    job.JobPresort.SortAuto = item.BooleanValue;
                    return;
                case "jobpresort.sortupgr":                           // SortUpgr
                    job.JobPresort.SortUpgr = item.BooleanValue;
                    return;
                case "jobpresort.sortplt":                            // SortPlt
                    job.JobPresort.SortPlt = item.BooleanValue;
                    return;
                case "jobpresort.pltctn":                             // PltCtn
                    job.JobPresort.PltCtn = item.StringValue;
                    return;
                case "jobpresort.pltminwt":                           // PltMinwt
                    job.JobPresort.PltMinwt = TryIntValue(item);
                    return;
                case "jobpresort.pltmaxwt":                           // PltMaxwt
                    job.JobPresort.PltMaxwt = TryIntValue(item);
                    return;
                case "jobpresort.sortwalk":                           // SortWalk
                    job.JobPresort.SortWalk = item.BooleanValue;
                    return;
                case "jobpresort.reverseseq":                         // Reverseseq
                    job.JobPresort.Reverseseq = item.BooleanValue;
                    return;
                case "jobpresort.sorteddm":                           // SortEddm
                    job.JobPresort.SortEddm = item.BooleanValue;
                    return;
                case "jobpresort.eddmtype":                           // EddmType
                    job.JobPresort.EddmType = item.StringValue;
                    return;
                case "jobpresort.acceptanceunitid":                   // AcceptanceUnitId
                    // The id form stores the number directly with no remote call and no check. The
                    // acceptanceunit form below finds the id from a ZIP through the remote.
                    job.JobPresort.AcceptanceUnitId = TryIntValue(item);
                    return;
                // The ZIP is resolved to an id through a facility lookup that uses
                // JobPresort.DropDate. A jobpresort.dropdate placed later in the file is therefore
                // not used by this lookup.
                case "jobpresort.acceptanceunit":                     // AcceptanceUnitId
                    ApplyAcceptanceUnit(remote, job, item.StringValue);
                    return;
                case "jobpresort.payment":                            // Payment
                    job.JobPresort.Payment = item.StringValue;
                    return;
                case "jobpresort.payamt":                             // PayAmt
                    job.JobPresort.PayAmt = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.permitno":                           // PermitNo
                    job.JobPresort.PermitNo = item.StringValue;
                    return;
                case "jobpresort.breakwhere":                         // Breakwhere
                    job.JobPresort.Breakwhere = item.StringValue;
                    return;
                case "jobpresort.barcodefldlen":                      // BarcodeFldLen
                    job.JobPresort.BarcodeFldLen = TryIntValue(item);
                    return;
                // This is a mailing date, so temporal words are accepted as well as dates.
                case "jobpresort.dropdate":                           // DropDate
                    job.JobPresort.DropDate = TryMailingDateValue(item);
                    return;
                case "jobpresort.samplecount":                        // SampleCount
                    job.JobPresort.SampleCount = TryIntValue(item);
                    return;
                case "jobpresort.requestedcategory":                  // RequestedCategory
                    job.JobPresort.RequestedCategory = item.StringValue;
                    return;
                case "jobpresort.removevacant":                       // RemoveVacant
                    job.JobPresort.RemoveVacant = item.BooleanValue;
                    return;
                case "jobpresort.removedpvn":                         // RemoveDpvN
                    job.JobPresort.RemoveDpvN = item.BooleanValue;
                    return;
                case "jobpresort.removedpvblank":                     // RemoveDpvBlank
                    job.JobPresort.RemoveDpvBlank = item.BooleanValue;
                    return;
                case "jobpresort.removenixies":                       // RemoveNixies
                    job.JobPresort.RemoveNixies = item.BooleanValue;
                    return;
                case "jobpresort.removesupp":                         // RemoveSupp
                    job.JobPresort.RemoveSupp = item.BooleanValue;
                    return;
                case "jobpresort.removeforeign":                      // RemoveForeign
                    job.JobPresort.RemoveForeign = item.BooleanValue;
                    return;
                case "jobpresort.mailer":                             // Mailer
                    job.JobPresort.Mailer = item.StringValue;
                    return;
                case "jobpresort.mailername":                         // MailerName
                    job.JobPresort.MailerName = item.StringValue;
                    return;
                case "jobpresort.maileraddress":                      // MailerAddress
                    job.JobPresort.MailerAddress = item.StringValue;
                    return;
                case "jobpresort.maileraddress2":                     // MailerAddress2
                    job.JobPresort.MailerAddress2 = item.StringValue;
                    return;
                case "jobpresort.mailercity":                         // MailerCity
                    job.JobPresort.MailerCity = item.StringValue;
                    return;
                case "jobpresort.mailerstate":                        // MailerState
                    job.JobPresort.MailerState = item.StringValue;
                    return;
                case "jobpresort.mailerzip":                          // MailerZip
                    job.JobPresort.MailerZip = item.StringValue;
                    return;
                case "jobpresort.mailerphone":                        // MailerPhone
                    job.JobPresort.MailerPhone = item.StringValue;
                    return;
                case "jobpresort.mailerduns":                         // MailerDuns
                    job.JobPresort.MailerDuns = item.StringValue;
                    return;
                case "jobpresort.owner":                              // Owner
                    job.JobPresort.Owner = item.StringValue;
                    return;
                case "jobpresort.owneraddress":                       // OwnerAddress
                    job.JobPresort.OwnerAddress = item.StringValue;
                    return;
                case "jobpresort.owneraddress2":                      // OwnerAddress2
                    job.JobPresort.OwnerAddress2 = item.StringValue;
                    return;
                case "jobpresort.ownercity":                          // OwnerCity
                    job.JobPresort.OwnerCity = item.StringValue;
                    return;
                case "jobpresort.ownerstate":                         // OwnerState
                    job.JobPresort.OwnerState = item.StringValue;
                    return;
                case "jobpresort.ownerzip":                           // OwnerZip
                    job.JobPresort.OwnerZip = item.StringValue;
                    return;
                case "jobpresort.ownerduns":                          // OwnerDuns
                    job.JobPresort.OwnerDuns = item.StringValue;
                    return;
                case "jobpresort.permit":                             // Permit
                    job.JobPresort.Permit = item.StringValue;
                    return;
                case "jobpresort.permitaddress":                      // PermitAddress
                    job.JobPresort.PermitAddress = item.StringValue;
                    return;
                case "jobpresort.permitaddress2":                     // PermitAddress2
                    job.JobPresort.PermitAddress2 = item.StringValue;
                    return;
                case "jobpresort.permitcity":                         // PermitCity
                    job.JobPresort.PermitCity = item.StringValue;
                    return;
                case "jobpresort.permitstate":                        // PermitState
                    job.JobPresort.PermitState = item.StringValue;
                    return;
                case "jobpresort.permitzip":                          // PermitZip
                    job.JobPresort.PermitZip = item.StringValue;
                    return;
                case "jobpresort.permitphone":                        // PermitPhone
                    job.JobPresort.PermitPhone = item.StringValue;
                    return;
                case "jobpresort.permitduns":                         // PermitDuns
                    job.JobPresort.PermitDuns = item.StringValue;
                    return;
                case "jobpresort.permitnpauthno":                     // PermitNpAuthNo
                    job.JobPresort.PermitNpAuthNo = item.StringValue;
                    return;
                case "jobpresort.maildat":                            // MailDat
                    job.JobPresort.MailDat = item.BooleanValue;
                    return;
                case "jobpresort.maildatid":                          // MailDatId
                    job.JobPresort.MailDatId = item.StringValue;
                    return;
                case "jobpresort.maildatautoid":                      // MailDatAutoid
                    job.JobPresort.MailDatAutoid = item.BooleanValue;
                    return;
                case "jobpresort.analyst":                            // Analyst
                    job.JobPresort.Analyst = item.StringValue;
                    return;
                case "jobpresort.analystphone":                       // AnalystPhone
                    job.JobPresort.AnalystPhone = item.StringValue;
                    return;
                case "jobpresort.capsaccountno":                      // CapsAccountNo
                    job.JobPresort.CapsAccountNo = item.StringValue;
                    return;
                case "jobpresort.systemdetermine":                    // SystemDetermine
                    job.JobPresort.SystemDetermine = item.BooleanValue;
                    return;
                case "jobpresort.zip4dbdate":                         // Zip4DbDate
                    // The three database dates use TryDateValue, like the issue date.
                    job.JobPresort.Zip4DbDate = TryDateValue(item);
                    return;
                case "jobpresort.crrtdate":                           // CrrtDate
                    job.JobPresort.CrrtDate = TryDateValue(item);
                    return;
                case "jobpresort.coadate":                            // CoaDate
                    job.JobPresort.CoaDate = TryDateValue(item);
                    return;
                case "jobpresort.moveupdateid":                       // MoveUpdateId
                    job.JobPresort.MoveUpdateId = TryIntValue(item);
                    return;
                case "jobpresort.imblevel":                           // ImbLevel
                    job.JobPresort.ImbLevel = item.StringValue;
                    return;
                case "jobpresort.imbconfirm":                         // ImbConfirm
                    job.JobPresort.ImbConfirm = item.BooleanValue;
                    return;
                case "jobpresort.imbservice":                         // ImbService
                    job.JobPresort.ImbService = item.StringValue;
                    return;
                case "jobpresort.imbendorseflat":                     // ImbEndorseFlat
                    job.JobPresort.ImbEndorseFlat = item.BooleanValue;
                    return;
                case "jobpresort.imbmailerid":                        // ImbMailerId
                    job.JobPresort.ImbMailerId = item.StringValue;
                    return;
                case "jobpresort.imbstartingno":                      // ImbStartingNo
                    job.JobPresort.ImbStartingNo = item.StringValue;
                    return;
                case "jobpresort.imbpalletmailerid":                  // ImbPalletMailerId
                    job.JobPresort.ImbPalletMailerId = item.StringValue;
                    return;
                case "jobpresort.imbpalletstartingno":                // ImbPalletStartingNo
                    job.JobPresort.ImbPalletStartingNo = item.StringValue;
                    return;
                case "jobpresort.imbpalletisalpha":                   // ImbPalletIsAlpha
                    job.JobPresort.ImbPalletIsAlpha = item.BooleanValue;
                    return;
                case "jobpresort.imbtraymailerid":                    // ImbTrayMailerId
                    job.JobPresort.ImbTrayMailerId = item.StringValue;
                    return;
                case "jobpresort.imbtraystartingno":                  // ImbTrayStartingNo
                    job.JobPresort.ImbTrayStartingNo = item.StringValue;
                    return;
                case "jobpresort.imbautoserial":                      // ImbAutoSerial
                    job.JobPresort.ImbAutoSerial = item.BooleanValue;
                    return;
                case "jobpresort.manifestmailing":
                case "jobpresort.mixedweightmailing":
                // All three names set the same ManifestMailing flag. BuildJobPresort writes it
                // back as mixedweight.
                case "jobpresort.mixedweight":                        // ManifestMailing
                    job.JobPresort.ManifestMailing = item.BooleanValue;
                    return;
                case "jobpresort.batchsize":                          // BatchSize
                    // BatchSize must parse as an integer; zero and negative values are not refused
                    // here.
                    job.JobPresort.BatchSize = TryIntValue(item);
                    return;
                case "jobpresort.imbcalcservice":                     // ImbCalcService
                    job.JobPresort.ImbCalcService = item.BooleanValue;
                    return;
                case "jobpresort.imbaddresscorrectionid":             // ImbAddressCorrectionId
                    job.JobPresort.ImbAddressCorrectionId = TryIntValue(item);
                    return;
                case "jobpresort.edocsendercrid":                     // eDocSenderCRID
                    job.JobPresort.eDocSenderCRID = item.StringValue;
                    return;
                case "jobpresort.postagepaymentoption":               // PostagePaymentOption
                    job.JobPresort.PostagePaymentOption = item.StringValue;
                    return;
                case "jobpresort.componentweightsource":              // ComponentWeightSource
                    job.JobPresort.ComponentWeightSource = item.StringValue;
                    return;
                case "jobpresort.uspspickup":                         // UspsPickup
                    job.JobPresort.UspsPickup = item.BooleanValue;
                    return;
                case "jobpresort.csaagreementid":                     // CsaAgreementId
                    job.JobPresort.CsaAgreementId = item.StringValue;
                    return;
                case "jobpresort.scheduledship":                      // ScheduledShip
                    // ScheduledShip is read as a mailing date and accepts relative words.
                    job.JobPresort.ScheduledShip = TryMailingDateValue(item);
                    return;
                case "jobpresort.csatripid":                          // CsaTripId
                    job.JobPresort.CsaTripId = item.StringValue;
                    return;
                case "jobpresort.permitfacilityzip":                  // PermitFacilityZip
                    job.JobPresort.PermitFacilityZip = item.StringValue;
                    return;
                case "jobpresort.secondarypermitno":                  // SecondaryPermitNo
                    job.JobPresort.SecondaryPermitNo = item.StringValue;
                    return;
                case "jobpresort.secondarypermitfacilityzip":         // SecondaryPermitFacilityZip
                    job.JobPresort.SecondaryPermitFacilityZip = item.StringValue;
                    return;
                case "jobpresort.suppressowner":                      // SuppressOwner
                    job.JobPresort.SuppressOwner = item.BooleanValue;
                    return;
                case "jobpresort.campaignid":                         // CampaignId
                    job.JobPresort.CampaignId = item.StringValue;
                    return;
                case "jobpresort.campaigntitle":                      // CampaignTitle
                    job.JobPresort.CampaignTitle = item.StringValue;
                    return;
                case "jobpresort.campaigncode":                       // CampaignCode
                    job.JobPresort.CampaignCode = item.StringValue;
                    return;
                case "jobpresort.campaigndisplayname":                // CampaignDisplayName
                    job.JobPresort.CampaignDisplayName = item.StringValue;
                    return;
                case "jobpresort.campaignstartdate":                  // CampaignStartDate
                    job.JobPresort.CampaignStartDate = TryDateValue(item);
                    return;
                case "jobpresort.campaignenddate":                    // CampaignEndDate
                    job.JobPresort.CampaignEndDate = TryDateValue(item);
                    return;
                case "jobpresort.campaigntemplatecode":               // CampaignTemplateCode
                    job.JobPresort.CampaignTemplateCode = item.StringValue;
                    return;
                case "jobpresort.campaignurla":                       // CampaignUrlA
                    job.JobPresort.CampaignUrlA = item.StringValue;
                    return;
                case "jobpresort.campaignurlb":                       // CampaignUrlB
                    job.JobPresort.CampaignUrlB = item.StringValue;
                    return;
                case "jobpresort.campaignurlc":                       // CampaignUrlC
                    job.JobPresort.CampaignUrlC = item.StringValue;
                    return;
                case "jobpresort.campaignurld":                       // CampaignUrlD
                    job.JobPresort.CampaignUrlD = item.StringValue;
                    return;
                case "jobpresort.manifestname":                       // ManifestName
                    job.JobPresort.ManifestName = item.StringValue;
                    return;
                case "jobpresort.mailercrid":                         // MailerCRID
                    job.JobPresort.MailerCRID = item.StringValue;
                    return;
                case "jobpresort.ownercrid":                          // OwnerCRID
                    job.JobPresort.OwnerCRID = item.StringValue;
                    return;
                case "jobpresort.permitcrid":                         // PermitCRID
                    job.JobPresort.PermitCRID = item.StringValue;
                    return;
                case "jobpresort.ghostpermitno":                      // GhostPermitNo
                    job.JobPresort.GhostPermitNo = item.StringValue;
                    return;
                case "jobpresort.characteristic":                     // Characteristic
                    job.JobPresort.Characteristic = item.StringValue;
                    return;
                case "jobpresort.ctnsizeid":                          // CtnSizeId
                    job.JobPresort.CtnSizeId = item.StringValue;
                    return;
                case "jobpresort.palletcubicin":                      // PalletCubicInches
                    // The key name is shortened to palletcubicin, and BuildJobPresort writes it
                    // back under the same name.
                    job.JobPresort.PalletCubicInches = TryIntValue(item);
                    return;
                case "jobpresort.sackmaxweight":                      // SackMaxWeight
                    job.JobPresort.SackMaxWeight = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.bundlemaxthickness":                 // BundleMaxThickness
                    job.JobPresort.BundleMaxThickness = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.bundlepreparation":                  // BundlePreparation
                    job.JobPresort.BundlePreparation = item.BooleanValue;
                    return;
                case "jobpresort.trayoverflow":                       // TrayOverflow
                    // These few keys take the raw value instead of StringValue.
                    job.JobPresort.TrayOverflow = item.Value;
                    return;
                case "jobpresort.trayminfillpct":                     // TrayMinFillPct
                    job.JobPresort.TrayMinFillPct = TryIntValue(item);
                    return;
                case "jobpresort.traymaxfillpct":                     // TrayMaxFillPct
                    job.JobPresort.TrayMaxFillPct = TryIntValue(item);
                    return;
                case "jobpresort.trayoptimizediscount":               // TrayOptimizeDiscount
                    job.JobPresort.TrayOptimizeDiscount = item.BooleanValue;
                    return;
                case "jobpresort.trayminheight":                      // TrayMinHeight
                    job.JobPresort.TrayMinHeight = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.traymaxheight":                      // TrayMaxHeight
                    job.JobPresort.TrayMaxHeight = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.reportgrossweight":                  // ReportGrossWeight
                    job.JobPresort.ReportGrossWeight = item.BooleanValue;
                    return;
                case "jobpresort.tarepallet":                         // TarePallet
                    job.JobPresort.TarePallet = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.taresack":                           // TareSack
                    job.JobPresort.TareSack = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.taretray1ft":                        // TareTray1Ft
                    job.JobPresort.TareTray1Ft = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.taretray2ft":                        // TareTray2Ft
                    job.JobPresort.TareTray2Ft = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.taretrayemm":                        // TareTrayEmm
                    job.JobPresort.TareTrayEmm = TryNonnegativeDecimalValue(item);
                    return;
                case "jobpresort.palletplacardsize":                  // PalletPlacardSize
                    // Like trayoverflow, placard size and unpalletized containers take the raw
                    // Value.
                    job.JobPresort.PalletPlacardSize = item.Value;
                    return;
                case "jobpresort.unpalletizedcontainers":             // UnpalletizedContainers
                    job.JobPresort.UnpalletizedContainers = item.Value;
                    return;
                case "jobpresort.palletmaxfillpct":                   // PalletMaxFillPct
                    job.JobPresort.PalletMaxFillPct = TryIntValue(item);
                    return;
                case "jobpresort.palletminlayers":                    // PalletMinLayers
                    job.JobPresort.PalletMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletmaxlayers":                    // PalletMaxLayers
                    job.JobPresort.PalletMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletadvanced":                     // PalletAdvanced
                    job.JobPresort.PalletAdvanced = item.BooleanValue;
                    return;
                case "jobpresort.pallet5digitcreate":                 // Pallet5DigitCreate
                    job.JobPresort.Pallet5DigitCreate = item.BooleanValue;
                    return;
                case "jobpresort.pallet5digitminweight":              // Pallet5DigitMinWeight
                    job.JobPresort.Pallet5DigitMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.pallet5digitmaxweight":              // Pallet5DigitMaxWeight
                    job.JobPresort.Pallet5DigitMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.pallet5digitminlayers":              // Pallet5DigitMinLayers
                    job.JobPresort.Pallet5DigitMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.pallet5digitmaxlayers":              // Pallet5DigitMaxLayers
                    job.JobPresort.Pallet5DigitMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.pallet5digitmergedcreate":           // Pallet5DigitmergedCreate
                    job.JobPresort.Pallet5DigitmergedCreate = item.BooleanValue;
                    return;
                case "jobpresort.pallet3digitcreate":                 // Pallet3DigitCreate
                    job.JobPresort.Pallet3DigitCreate = item.BooleanValue;
                    return;
                case "jobpresort.pallet3digitminweight":              // Pallet3DigitMinWeight
                    job.JobPresort.Pallet3DigitMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.pallet3digitmaxweight":              // Pallet3DigitMaxWeight
                    job.JobPresort.Pallet3DigitMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.pallet3digitminlayers":              // Pallet3DigitMinLayers
                    job.JobPresort.Pallet3DigitMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.pallet3digitmaxlayers":              // Pallet3DigitMaxLayers
                    job.JobPresort.Pallet3DigitMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletscfcreate":                    // PalletScfCreate
                    job.JobPresort.PalletScfCreate = item.BooleanValue;
                    return;
                case "jobpresort.palletscfminweight":                 // PalletScfMinWeight
                    job.JobPresort.PalletScfMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletscfmaxweight":                 // PalletScfMaxWeight
                    job.JobPresort.PalletScfMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletscfminlayers":                 // PalletScfMinLayers
                    job.JobPresort.PalletScfMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletscfmaxlayers":                 // PalletScfMaxLayers
                    job.JobPresort.PalletScfMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletndccreate":                    // PalletNdcCreate
                    job.JobPresort.PalletNdcCreate = item.BooleanValue;
                    return;
                case "jobpresort.palletndcminweight":                 // PalletNdcMinWeight
                    job.JobPresort.PalletNdcMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletndcmaxweight":                 // PalletNdcMaxWeight
                    job.JobPresort.PalletNdcMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletndcminlayers":                 // PalletNdcMinLayers
                    job.JobPresort.PalletNdcMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletndcmaxlayers":                 // PalletNdcMaxLayers
                    job.JobPresort.PalletNdcMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletondccreate":                   // PalletOndcCreate
                    job.JobPresort.PalletOndcCreate = item.BooleanValue;
                    return;
                case "jobpresort.palletondcminweight":                // PalletOndcMinWeight
                    job.JobPresort.PalletOndcMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletasfcreate":                    // PalletAsfCreate
                    job.JobPresort.PalletAsfCreate = item.BooleanValue;
                    return;
                case "jobpresort.palletasfminweight":                 // PalletAsfMinWeight
                    job.JobPresort.PalletAsfMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletasfmaxweight":                 // PalletAsfMaxWeight
                    job.JobPresort.PalletAsfMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletasfminlayers":                 // PalletAsfMinLayers
                    job.JobPresort.PalletAsfMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletasfmaxlayers":                 // PalletAsfMaxLayers
                    job.JobPresort.PalletAsfMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletaadcadccreate":                // PalletAadcAdcCreate
                    job.JobPresort.PalletAadcAdcCreate = item.BooleanValue;
                    return;
                case "jobpresort.palletaadcadcminweight":             // PalletAadcAdcMinWeight
                    job.JobPresort.PalletAadcAdcMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletaadcadcmaxweight":             // PalletAadcAdcMaxWeight
                    job.JobPresort.PalletAadcAdcMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletaadcadcminlayers":             // PalletAadcAdcMinLayers
                    job.JobPresort.PalletAadcAdcMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletaadcadcmaxlayers":             // PalletAadcAdcMaxLayers
                    job.JobPresort.PalletAadcAdcMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletomxadccreate":                 // PalletOmxAdcCreate
                    job.JobPresort.PalletOmxAdcCreate = item.BooleanValue;
                    return;
                case "jobpresort.palletomxadcminweight":              // PalletOmxAdcMinWeight
                    job.JobPresort.PalletOmxAdcMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletomxadcmaxweight":              // PalletOmxAdcMaxWeight
                    job.JobPresort.PalletOmxAdcMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletomxadcminlayers":              // PalletOmxAdcMinLayers
                    job.JobPresort.PalletOmxAdcMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletomxadcmaxlayers":              // PalletOmxAdcMaxLayers
                    job.JobPresort.PalletOmxAdcMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletmxadcndccreate":               // PalletMxAdcNdcCreate
                    job.JobPresort.PalletMxAdcNdcCreate = item.BooleanValue;
                    return;
                case "jobpresort.palletmxadcndcminweight":            // PalletMxAdcNdcMinWeight
                    job.JobPresort.PalletMxAdcNdcMinWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletmxadcndcmaxweight":            // PalletMxAdcNdcMaxWeight
                    job.JobPresort.PalletMxAdcNdcMaxWeight = TryIntValue(item);
                    return;
                case "jobpresort.palletmxadcndcminlayers":            // PalletMxAdcNdcMinLayers
                    job.JobPresort.PalletMxAdcNdcMinLayers = TryIntValue(item);
                    return;
                case "jobpresort.palletmxadcndcmaxlayers":            // PalletMxAdcNdcMaxLayers
                    job.JobPresort.PalletMxAdcNdcMaxLayers = TryIntValue(item);
                    return;
                case "jobpresort.paymentaccountno":                   // PaymentAccountNo
                    // Payment account number, like the certificate-of-mailing type and id below,
                    // takes the raw Value rather than StringValue.
                    job.JobPresort.PaymentAccountNo = item.Value;
                    return;
                case "jobpresort.certificateofmailing":               // CertificateOfMailing
                    job.JobPresort.CertificateOfMailing = item.BooleanValue;
                    return;
                case "jobpresort.certificateofmailingtype":           // CertificateOfMailingType
                    job.JobPresort.CertificateOfMailingType = item.Value;
                    return;
                case "jobpresort.certificateofmailingid":             // CertificateOfMailingId
                    job.JobPresort.CertificateOfMailingId = item.Value;
                    return;
                case "jobpresort.certificateofmailingautoid":         // CertificateOfMailingAutoid
                    job.JobPresort.CertificateOfMailingAutoid = item.BooleanValue;
                    return;
                case "jobpresort.advancedoptions":                    // AdvancedOptions
                    // Appends to the existing options. ApplyConfigItems clears them first when the
                    // job already had some.
                    job.JobPresort.AddAdvancedOption(item.StringValue);
                    return;

                // Currently unused parameters are accepted and ignored
                case "jobpresort.fssdisable":
                case "jobpresort.bundlefssthickness":
                case "jobpresort.palletfsscreate":
                case "jobpresort.palletfssminweight":
                case "jobpresort.palletfssmaxweight":
                case "jobpresort.palletfssfaccreate":
                case "jobpresort.palletfssfacminweight":
                case "jobpresort.palletfssfacmaxweight":
                    // Returning keeps these names from the unknown-parameter error; their values
                    // are discarded.
                    return;

                default:
                    // Unknown jobpresort keys end the apply here, but only when presort is on.
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        /// <summary>
        /// Resolves an acceptance unit ZIP to a facility id. The search enables all five discount
        /// flags and no class or rate filter. Remote failures come back through ErrNo and are
        /// rethrown with the remote's message.
        /// </summary>
        internal static void ApplyAcceptanceUnit(AQRemote remote, AQuaJob job, string acceptanceZipCode)
        {
            // ZipCode.Create parses the text, and IsValidForm then decides whether a lookup is
            // attempted at all.
            var zipCode = SolleVo.Usps.PostalCode.ZipCode.Create(acceptanceZipCode);
            // A malformed ZIP is rejected before any remote call is made.
            if (!zipCode.IsValidForm)
                throw new ConfigValueException("AcceptanceUnit of " + acceptanceZipCode + " is not a valid ZIP Code format.");

            // All five discount flags are enabled, where LookupMailfacility enables one, and the
            // class, rate and category arguments are empty, so the job's other presort settings do
            // not narrow this search. The job's drop date is still passed, which is why a dropdate
            // key must come earlier in the file to count.
            var results = remote.FindMailfacility(zipCode.Zip5, "",
                true, true, true, true, true,
                "", false, "",
                "", false, job.JobPresort.DropDate, 6);
            // The remote reports failures through ErrNo and ErrMsg instead of throwing, so the
            // check is made straight after the call.
            if (remote.ErrNo != 0)
            {
                throw new AQRemoteException($"During FindMailfacility: ({remote.ErrNo}) {remote.ErrMsg}");
            }
            // Several rows may share a facility id, so they are collapsed and narrowed before one
            // id is chosen.
            var potentialMatches = DeDupeAcceptanceUnitResults(zipCode, results);
            // The two names are used only in error messages, telling the user which key to switch
            // to when the ZIP is ambiguous.
            job.JobPresort.AcceptanceUnitId = ProcessMailfacilityResults(potentialMatches, zipCode, "AcceptanceUnit", "AcceptanceUnitId");
        }

        /// <summary>
        /// Narrows acceptance-unit search results. Duplicate facility ids are collapsed, keeping
        /// the first row of each. With a ZIP+4, rows are narrowed to that +4 and then to discounts
        /// 1 through 4. If no row has such a discount, the full de-duplicated list is returned
        /// instead.
        /// </summary>
        internal static List<FindMailfacilityItem> DeDupeAcceptanceUnitResults(SolleVo.Usps.PostalCode.ZipCode zipCode, AQuaFindMailfacility results)
        {
            // GroupBy keeps groups in the order their keys first appear and First takes the
            // earliest row, so for facility ids 7, 7, 9 the result is the first row for 7 followed
            // by the row for 9.
            var listResults = results
                .GroupBy(r => r.MailfacilityId)
                .Select(g => g.First())
                .ToList();

            // With zero or one distinct facility, or with only a 5-digit ZIP, nothing can be
            // narrowed further.
            if (listResults.Count <= 1) return listResults;
            // A 5-digit input has no +4 to compare with EntryZIP4, so the de-duplicated list is
            // returned unfiltered.
            if (!zipCode.HasZip4) return listResults;

            // Acceptance can only match POSTNET or ZIP9, not ZIP4 or DPV or etc
            var filtered = listResults
                            .Where(d => d.EntryZIP4 == zipCode.Zip4)
                            .ToList();
            if (listResults.Count == 1) return filtered;

            // Provide remaining matches with Mailfacilitydiscounts 1 - 4
            var discounts = filtered
                            .Where(r => r.MailfacilitydiscountId > 0 && r.MailfacilitydiscountId < 5)
                            .ToList();
            // Falls back to the unfiltered list rather than an empty one.
            // ProcessMailfacilityResults then reports the candidates instead of reporting no
            // match.
            if (discounts.Count < 1) return listResults;
            // Example: four distinct facilities, two with the input's +4 and discount ids 3 and 5;
            // only the row with 3 is returned. If both had 5, the full list of four would be
            // returned instead.
            return discounts;
        }

        /// <summary>
        /// Reads one "{Key: value; ...}" entry and adds a facility row to the job. Keys inside the
        /// braces are case-insensitive, and an unknown key throws. Repeated keys overwrite earlier
        /// ones, so "discount" and "discountid" can replace each other.
        /// </summary>
        internal static void ApplyMailFacility(AQRemote remote, AQuaJob job, ref int presortMailfacilityId, ref int presortMailfacilityBlockOrder, ConfigFileItem mailFacilityCompoundConfig)
        {
            // -1 marks a setting as not given, and the checks after the loop rely on that
            // sentinel. A discount given as an empty name never reaches them, because
            // MapDiscountToId throws first.
            var mailfacilityId = -1;
            string mailfacilityZipCode = null;
            var discountId = -1;
            var entryOrder = -1;
            // Override settings stay at -1 and empty when absent and are passed to AddFacility
            // unchanged.
            var overrideMailfacilityDiscountId = -1;
            var overrideRange = "";

            // CompoundItems are the key and value pairs parsed from inside the braces of this one
            // entry.
            foreach (var item in mailFacilityCompoundConfig.CompoundItems)
            {
                switch (item.KeyName.ToLowerInvariant())
                {
                    case "mailfacilityid":
                        // An explicit facility id makes the ZIP lookup below unnecessary.
                        mailfacilityId = TryIntValue(item);
                        continue;
                    case "mailfacilityzipcode":
                        mailfacilityZipCode = item.StringValue;
                        continue;
                    case "discountid":
                        discountId = TryIntValue(item);
                        continue;
                    case "discount":
                        // Discount names are converted here; an unknown name throws at once,
                        // before the required-field checks run.
                        discountId = MapDiscountToId(item.StringValue);
                        continue;
                    case "entryorder":
                        // An explicit order is used as given; duplicate orders across entries are
                        // not checked in this method.
                        entryOrder = TryIntValue(item);
                        continue;
                    case "overridediscountid":
                        overrideMailfacilityDiscountId = TryIntValue(item);
                        continue;
                    case "overriderange":
                        overrideRange = item.StringValue;
                        continue;
                    default:
                        // Unknown inner keys stop the whole apply, just like unknown top-level
                        // keys.
                        throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
                }
            }

            // Discount is required. A null discount text maps to -1 and is reported here.
            if (discountId < 0) throw new ConfigValueException($"Discount is not specified.");

            // Either an explicit id or a ZIP is required. When both are given, the id wins and no
            // lookup is made.
            if (mailfacilityId < 0 && string.IsNullOrWhiteSpace(mailfacilityZipCode))
                throw new ConfigValueException($"MailFacilityZipCode is not specified.");

            // An entryorder of zero or below, or a missing one, takes the next automatic order.
            // Explicit orders do not advance the counter. So entries with orders (none, 5, none)
            // get 1, 5, 2.
            if (entryOrder < 1)
            {
                entryOrder = presortMailfacilityBlockOrder;
                presortMailfacilityBlockOrder++;
            }

            // The lookup runs only after all checks have passed, so a malformed entry never
            // reaches the remote. It uses the job's presort settings as they stand at this point
            // in the file.
            if (mailfacilityId < 0 && !string.IsNullOrWhiteSpace(mailfacilityZipCode))
                mailfacilityId = LookupMailfacility(remote, job, mailfacilityZipCode, discountId);

            // The row is added with the current negative id, which then moves down so the next row
            // gets a distinct one.
            job.JobPresortMailfacilities.AddFacility(job.JobID, presortMailfacilityId, job.JobPresort.PresortId,
                mailfacilityId, discountId, entryOrder, overrideMailfacilityDiscountId, overrideRange, "", "", "", mailfacilityZipCode ?? "", "");
            presortMailfacilityId--;
        }

        /// <summary>
        /// Looks up a facility by ZIP, enabling only the flag for the requested discount. Ids 1 to
        /// 4 select DNDC, DADC, DSCF and DDU, and 5 selects OTHER. The job's class, rate, category,
        /// pallet and drop date settings are passed as filters, so those keys affect the lookup
        /// only if they come earlier in the file.
        /// </summary>
        private static int LookupMailfacility(AQRemote remote, AQuaJob job, string mailFacilityZipCode, int discountId)
        {
            // Same form check as for the acceptance unit, with the message naming
            // MailFacilityZipCode.
            var zipCode = SolleVo.Usps.PostalCode.ZipCode.Create(mailFacilityZipCode);
            if (!zipCode.IsValidForm)
                throw new ConfigValueException($"MailFacilityZipCode of " + mailFacilityZipCode + " is not a valid ZIP Code format.");

            // Example: discountId 3 passes true only in the third flag position and false in the
            // other four. Class, periodical news flag, rate, category, pallet flag and drop date
            // come from the job's presort block as currently set.
            var results = remote.FindMailfacility(zipCode.Zip5, "",
                discountId == 1, discountId == 2, discountId == 3, discountId == 4, discountId == 5,
                job.JobPresort.Mailclass, job.JobPresort.PerNews, job.JobPresort.Mailrate,
                job.JobPresort.RequestedCategory, job.JobPresort.SortPlt, job.JobPresort.DropDate, 0);
            // Errors are read from the remote's state right after the call, as in
            // ApplyAcceptanceUnit.
            if (remote.ErrNo != 0)
            {
                throw new AQRemoteException($"During FindMailfacility: ({remote.ErrNo}) {remote.ErrMsg}");
            }

            // The full result list is passed on without the de-duplication used for the acceptance
            // unit.
            return ProcessMailfacilityResults(results.ToList(), zipCode, "MailFacilityZipCode", "MailFacilityId");
        }

        /// <summary>
        /// Chooses exactly one facility id or throws with a message listing the candidates.
        /// </summary>
        private static int ProcessMailfacilityResults(List<FindMailfacilityItem> results, SolleVo.Usps.PostalCode.ZipCode zipCode, string facilityCodeName, string facilityIdName)
        {
            // -1 means not yet chosen. Every path below either assigns an id taken from a result
            // or throws.
            var mailfacilityId = -1;

            // Several results need the input's +4 to pick one; a 5-digit input with several
            // results always ends in an error that lists the options.
            if (results.Count > 1)
            {
                // Example: three results with +4 values 1111, 2222 and 2222, and an input ending
                // in 2222. That gives two potential matches, so the user is told to switch to the
                // id key.
                if (zipCode.HasZip4)
                {
                    var potentialMatches = new List<FindMailfacilityItem>();
                    foreach (var result in results)
                    {
                        // The +4 parts are compared as exact strings.
                        if (result.EntryZIP4 == zipCode.Zip4)
                        {
                            potentialMatches.Add(result);
                        }
                    }

                    if (potentialMatches.Count > 1)
                    {
                        // The message tells the user to switch to the id key, since the +4 alone
                        // cannot separate these facilities.
                        var message = facilityCodeName + ": " + zipCode.Zip9 + " resulted in multiple matches." +
                                      "\r\nIn the configuration file, replace '" + facilityCodeName + "' with '" +
                                      facilityIdName + "' followed by the ID number of the facility you wish to use."
                                      + "\r\nPossible options:";
                        foreach (var match in potentialMatches)
                            message +=
                                $"\r\n {facilityIdName}: {match.MailfacilityId}, for {match.EntryName} located at {match.EntryAddress} {match.EntryCity} {match.EntryState} {match.EntryZIP}-{match.EntryZIP4}";

                        throw new ConfigValueException(message);
                    }

                    if (potentialMatches.Count == 1)
                    {
                        // Exactly one +4 match settles the choice even though the lookup returned
                        // several rows.
                        mailfacilityId = potentialMatches[0].MailfacilityId;
                    }
                }

                // Reached when the +4 matched none of the results or the input had only five
                // digits. Example: a 5-digit input with two results throws here, listing both
                // nine-digit ZIPs.
                if (mailfacilityId < 0)
                {
                    var message = facilityCodeName + ": " + zipCode.Zip9 +
                                  " resulted in multiple matches.\r\n" +
                                  "Please specify the valid 9 digit ZIP Code for the desired mail facility.\r\n" +
                                  "Possible options:";
                    // This list shows every result rather than only +4 matches, and prints ZIP and
                    // +4 run together so the user can copy a nine-digit value into the file.
                    foreach (var match in results)
                    {
                        message += "\r\n " + facilityCodeName + ": " + match.EntryZIP + match.EntryZIP4 + " for " +
                                   match.EntryName + " located at " + match.EntryAddress + " " + match.EntryCity + " " +
                                   match.EntryState;
                    }

                    throw new ConfigValueException(message);
                }
            }
            else
            if (results.Count < 1)
            {
                // No candidates at all. For facility entries the lookup was filtered by the job's
                // presort settings, which is what the message points to.
                throw new ConfigValueException(facilityCodeName + ": " + zipCode.Zip9 + " resulted in no matches for the given presort specifications, please use the valid 9 digit ZIP Code for the mail facility.");
            }
            else
            if (results.Count == 1)
            {
                // A single result is accepted only if its +4 agrees with the input's +4. A 5-digit
                // input accepts it as is. On a mismatch, the one facility found is offered as the
                // alternative.
                if (zipCode.HasZip4 && results[0].EntryZIP4 != zipCode.Zip4)
                {
                    var message = facilityCodeName + ": " + zipCode.Zip9 + " resulted in no matches for the given presort specifications." +
                                  "\r\nPlease use the valid 9 digit ZIP Code for the mail facility." +
                                  "\r\nPossible alternative:";
                    var potential = results[0];
                    message += "\r\n " + facilityCodeName + ": " + potential.EntryZIP + potential.EntryZIP4 + " for " +
                               potential.EntryName + " located at " + potential.EntryAddress + " " + potential.EntryCity +
                               " " + potential.EntryState;
                    throw new ConfigValueException(message);
                }

                // A single result is accepted for a 5-digit input, or for a nine-digit input whose
                // +4 matches.
                mailfacilityId = results[0].MailfacilityId;
            }

            // The chosen id is returned to the caller, which stores it on the facility row or as
            // the acceptance unit.
            return mailfacilityId;
        }

        /// <summary>
        /// Presort is written only when it is on. Placeholders for the drop date and the database
        /// dates are written commented out, so each run supplies them.
        /// </summary>
        private static void BuildJobPresort(AQuaJob job, System.Text.StringBuilder sb)
        {
            // Returning before the banner means neither presort keys nor facility entries are
            // written when presort is off.
            if (!job.JobSpec.DoPresort) return;

            AppendConfigBlockHeader(sb, "Presort Parameters");
            sb.AppendLine("# Permit Holder Information");
            // Permit holder, mailing agent and owner blocks are always written once presort is on;
            // null fields become empty values through string concatenation.
            sb.AppendLine("jobpresort.permit = " + job.JobPresort.Permit);
            sb.AppendLine("jobpresort.permitaddress = " + job.JobPresort.PermitAddress);
            sb.AppendLine("jobpresort.permitaddress2 = " + job.JobPresort.PermitAddress2);
            sb.AppendLine("jobpresort.permitcity = " + job.JobPresort.PermitCity);
            sb.AppendLine("jobpresort.permitstate = " + job.JobPresort.PermitState);
            sb.AppendLine("jobpresort.permitzip = " + job.JobPresort.PermitZip);
            sb.AppendLine("jobpresort.permitphone = " + job.JobPresort.PermitPhone);
            sb.AppendLine("jobpresort.permitcrid = " + job.JobPresort.PermitCRID);
            sb.AppendLine("jobpresort.permitnpauthno = " + job.JobPresort.PermitNpAuthNo);

            sb.AppendLine();
            sb.AppendLine("# Mailing Agent Information");
            sb.AppendLine("jobpresort.mailer = " + job.JobPresort.Mailer);
            sb.AppendLine("jobpresort.mailername = " + job.JobPresort.MailerName);
            sb.AppendLine("jobpresort.maileraddress = " + job.JobPresort.MailerAddress);
            sb.AppendLine("jobpresort.maileraddress2 = " + job.JobPresort.MailerAddress2);
            sb.AppendLine("jobpresort.mailercity = " + job.JobPresort.MailerCity);
            sb.AppendLine("jobpresort.mailerstate = " + job.JobPresort.MailerState);
            sb.AppendLine("jobpresort.mailerzip = " + job.JobPresort.MailerZip);
            sb.AppendLine("jobpresort.mailerphone = " + job.JobPresort.MailerPhone);
            sb.AppendLine("jobpresort.mailercrid = " + job.JobPresort.MailerCRID);

            sb.AppendLine();
            sb.AppendLine("# Mail Owner Information");
            sb.AppendLine("jobpresort.owner = " + job.JobPresort.Owner);
            sb.AppendLine("jobpresort.owneraddress = " + job.JobPresort.OwnerAddress);
            sb.AppendLine("jobpresort.owneraddress2 = " + job.JobPresort.OwnerAddress2);
            sb.AppendLine("jobpresort.ownercity = " + job.JobPresort.OwnerCity);
            sb.AppendLine("jobpresort.ownerstate = " + job.JobPresort.OwnerState);
            sb.AppendLine("jobpresort.ownerzip = " + job.JobPresort.OwnerZip);
            sb.AppendLine("jobpresort.ownercrid = " + job.JobPresort.OwnerCRID);
            sb.AppendLine("jobpresort.ghostpermitno = " + job.JobPresort.GhostPermitNo);
            sb.AppendLine("jobpresort.npauthno = " + job.JobPresort.NpAuthNo);

            sb.AppendLine();
            sb.AppendLine("# General Presort Specifications");
            // ReportsOnly is always written.
            sb.AppendLine($"jobpresort.reportsonly = {job.JobPresort.ReportsOnly}");
            sb.AppendLine("# Set your drop date in the configuration (using Today, Tomorrow, Nextweekday, or a date) or in the parameters");
            // Commented out, so a built file leaves the drop date to the run. Facility lookups
            // made during apply then see whatever DropDate the target job already has, unless a
            // dropdate key earlier in the file sets it.
            sb.AppendLine("#jobpresort.dropdate = ");
            sb.AppendLine("jobpresort.mailclass = " + job.JobPresort.Mailclass);
            sb.AppendLine("jobpresort.mailrate = " + job.JobPresort.Mailrate);
            sb.AppendLine($"jobpresort.barcoded = {job.JobPresort.Barcoded}");
            sb.AppendLine($"jobpresort.sortauto = {job.JobPresort.SortAuto}");
            sb.AppendLine();
            // SystemDetermine is always written, and the commented date placeholders below depend
            // on it.
            sb.AppendLine($"jobpresort.systemdetermine = {job.JobPresort.SystemDetermine}");
            // Database dates are offered only when the system does not determine them.
            if (!job.JobPresort.SystemDetermine)
            {
                sb.AppendLine("# Set the date based on your CASS report, etc.");
                sb.AppendLine("#jobpresort.zip4dbdate = ");
                sb.AppendLine("#jobpresort.crrtdate = ");
                sb.AppendLine("#jobpresort.coadate = ");
            }
            // An id of zero or less is written as an empty value.
            sb.AppendLine("jobpresort.moveupdateid = " + (job.JobPresort.MoveUpdateId > 0 ? job.JobPresort.MoveUpdateId.ToString() : ""));
            // Breakwhere is always written, empty when null.
            sb.AppendLine("jobpresort.breakwhere = " + job.JobPresort.Breakwhere);

            sb.AppendLine();
            sb.AppendLine("# Category Parameters");
            // Category and piece specification keys are written unconditionally once presort is
            // on.
            sb.AppendLine("jobpresort.requestedcategory = " + job.JobPresort.RequestedCategory);
            sb.AppendLine($"jobpresort.sortupgr = {job.JobPresort.SortUpgr}");
            sb.AppendLine($"jobpresort.autolett = {job.JobPresort.Autolett}");
            sb.AppendLine($"jobpresort.postcard = {job.JobPresort.Postcard}");
            sb.AppendLine($"jobpresort.autoflat = {job.JobPresort.Autoflat}");
            sb.AppendLine($"jobpresort.machparcel = {job.JobPresort.Machparcel}");
            // Irregular and Postcard are integer properties and are written as numbers.
            sb.AppendLine($"jobpresort.irregular = {job.JobPresort.Irregular}");

            sb.AppendLine();
            sb.AppendLine("# Piece Specifications");
            sb.AppendLine($"jobpresort.height = {job.JobPresort.Height}");
            sb.AppendLine($"jobpresort.length = {job.JobPresort.Length}");
            sb.AppendLine($"jobpresort.thickness = {job.JobPresort.Thickness}");
            sb.AppendLine($"jobpresort.weight = {job.JobPresort.Weight}");
            // SampleCount is written even when zero.
            sb.AppendLine($"jobpresort.samplecount = {job.JobPresort.SampleCount}");

            sb.AppendLine();
            // SortCrrt is always written; its three detail keys follow only when it is on.
            sb.AppendLine($"jobpresort.sortcrrt = {job.JobPresort.SortCrrt}");

            if (job.JobPresort.SortCrrt)
            {
                sb.AppendLine($"jobpresort.crrtminpcs = {job.JobPresort.CrrtMinPcs}");
                sb.AppendLine($"jobpresort.reverseseq = {job.JobPresort.Reverseseq}");
                sb.AppendLine($"jobpresort.sortwalk = {job.JobPresort.SortWalk}");
            }

            sb.AppendLine();
            sb.AppendLine("# Postage Payment");
            sb.AppendLine("jobpresort.payment = " + job.JobPresort.Payment);
            sb.AppendLine("jobpresort.permitno = " + job.JobPresort.PermitNo);
            // PayAmt is a decimal and is written through interpolation.
            sb.AppendLine($"jobpresort.payamt = {job.JobPresort.PayAmt}");

            sb.AppendLine();
            sb.AppendLine("# Records to Exclude from Presort");
            // All six removal flags are written as True or False, so read-back sets each of them
            // explicitly.
            sb.AppendLine($"jobpresort.removevacant = {job.JobPresort.RemoveVacant}");
            sb.AppendLine($"jobpresort.removedpvn = {job.JobPresort.RemoveDpvN}");
            sb.AppendLine($"jobpresort.removedpvblank = {job.JobPresort.RemoveDpvBlank}");
            sb.AppendLine($"jobpresort.removenixies = {job.JobPresort.RemoveNixies}");
            sb.AppendLine($"jobpresort.removesupp = {job.JobPresort.RemoveSupp}");
            sb.AppendLine($"jobpresort.removeforeign = {job.JobPresort.RemoveForeign}");

            sb.AppendLine();
            sb.AppendLine("# Intelligent Mail");
            // The level is written even when blank or NONE, so read-back sets ImbLevel either way.
            sb.AppendLine("jobpresort.imblevel = " + job.JobPresort.ImbLevel);
            // IMb settings, including the barcode type, are written only when a level is set and
            // it is not NONE, compared case-insensitively.
            if (job.JobPresort.ImbLevel.IsNonblank() && !job.JobPresort.ImbLevel.Equals("NONE", StringComparison.InvariantCultureIgnoreCase))
            {
                sb.AppendLine("jobspec.barcodetype = " + job.JobSpec.BarcodeTypeCode);
                sb.AppendLine($"jobpresort.imbconfirm = {job.JobPresort.ImbConfirm}");
                sb.AppendLine($"jobpresort.imbcalcservice = {job.JobPresort.ImbCalcService}");
                // Zero or less is written as an empty value, as for moveupdateid.
                sb.AppendLine("jobpresort.imbaddresscorrectionid = " + (job.JobPresort.ImbAddressCorrectionId > 0 ? job.JobPresort.ImbAddressCorrectionId.ToString() : ""));
                sb.AppendLine("jobpresort.imbservice = " + job.JobPresort.ImbService);
                sb.AppendLine($"jobpresort.imbendorseflat = {job.JobPresort.ImbEndorseFlat}");
                sb.AppendLine("jobpresort.imbmailerid = " + job.JobPresort.ImbMailerId);
                sb.AppendLine("jobpresort.imbstartingno = " + job.JobPresort.ImbStartingNo);
                // Pallet mailer id and starting number are written only when pallets are sorted.
                if (job.JobPresort.SortPlt)
                {
                    sb.AppendLine("jobpresort.imbpalletmailerid = " + job.JobPresort.ImbPalletMailerId);
                    sb.AppendLine("jobpresort.imbpalletstartingno = " + job.JobPresort.ImbPalletStartingNo);
                }
                sb.AppendLine("jobpresort.imbtraymailerid = " + job.JobPresort.ImbTrayMailerId);
                sb.AppendLine("jobpresort.imbtraystartingno = " + job.JobPresort.ImbTrayStartingNo);
                sb.AppendLine($"jobpresort.imbautoserial = {job.JobPresort.ImbAutoSerial}");
                // This comparison is case-sensitive, unlike the NONE check above.
                if (job.JobPresort.ImbLevel == "IMPB")
                {
                    // The manifest name is written only for the IMPB level.
                    sb.AppendLine("jobpresort.manifestname = " + job.JobPresort.ManifestName);
                }
            }

            sb.AppendLine();
            sb.AppendLine("# Mail.dat Information");

            // MailDat is always written; the rest of the Mail.dat block depends on it.
            sb.AppendLine($"jobpresort.maildat = {job.JobPresort.MailDat}");
            if (job.JobPresort.MailDat)
            {
                if (!job.JobPresort.MailDatAutoid)
                {
                    sb.AppendLine("# Set a unique ID if you are not auto assigning one");
                    sb.AppendLine("#jobpresort.maildatid = ");
                }
                sb.AppendLine($"jobpresort.maildatautoid = {job.JobPresort.MailDatAutoid}");
                // The CAPS account, analyst and payment details are written only inside the
                // Mail.dat block.
                sb.AppendLine("jobpresort.capsaccountno = " + job.JobPresort.CapsAccountNo);
                sb.AppendLine("jobpresort.analyst = " + job.JobPresort.Analyst);
                sb.AppendLine("jobpresort.analystphone = " + job.JobPresort.AnalystPhone);
                sb.AppendLine("jobpresort.edocsendercrid = " + job.JobPresort.eDocSenderCRID);
                sb.AppendLine("jobpresort.paymentaccountno = " + job.JobPresort.PaymentAccountNo);
                sb.AppendLine("jobpresort.permitfacilityzip = " + job.JobPresort.PermitFacilityZip);
                sb.AppendLine("jobpresort.secondarypermitno = " + job.JobPresort.SecondaryPermitNo);
                sb.AppendLine("jobpresort.secondarypermitfacilityzip = " + job.JobPresort.SecondaryPermitFacilityZip);
                sb.AppendLine("jobpresort.postagepaymentoption = " + job.JobPresort.PostagePaymentOption);
                sb.AppendLine("jobpresort.componentweightsource = " + job.JobPresort.ComponentWeightSource);
                // Pickup is written as True or False, and the scheduled-ship placeholder appears
                // only when it is True.
                sb.AppendLine($"jobpresort.uspspickup = {job.JobPresort.UspsPickup}");
                if (job.JobPresort.UspsPickup)
                {
                    sb.AppendLine("# Set your pickup date and time");
                    sb.AppendLine("#jobpresort.scheduledship = ");
                }
                // SuppressOwner and Characteristic are written only inside the Mail.dat block.
                sb.AppendLine($"jobpresort.suppressowner = {job.JobPresort.SuppressOwner}");
                sb.AppendLine("jobpresort.characteristic = " + job.JobPresort.Characteristic);
                // Campaign keys are written with empty values whenever a campaign id exists. The
                // stored campaign values are not copied.
                if (job.JobPresort.CampaignId.IsNonblank())
                {
                    sb.AppendLine();
                    sb.AppendLine("# Informed Delivery Campaign");
                    sb.AppendLine("jobpresort.campaignid = ");
                    sb.AppendLine("jobpresort.campaigntitle = ");
                    sb.AppendLine("jobpresort.campaigncode = ");
                    sb.AppendLine("jobpresort.campaigndisplayname = ");
                    sb.AppendLine("jobpresort.campaignstartdate = ");
                    sb.AppendLine("jobpresort.campaignenddate = ");
                    sb.AppendLine("jobpresort.campaigntemplatecode = ");
                    sb.AppendLine("jobpresort.campaignurla = ");
                    sb.AppendLine("jobpresort.campaignurlb = ");
                    sb.AppendLine("jobpresort.campaignurlc = ");
                    sb.AppendLine("jobpresort.campaignurld = ");
                }
            }

            sb.AppendLine();
            sb.AppendLine("# Certificate of Mailing");
            // The flag is always written; its type and id lines depend on it.
            sb.AppendLine($"jobpresort.certificateofmailing = {job.JobPresort.CertificateOfMailing}");
            if (job.JobPresort.CertificateOfMailing)
            {
                // The type is written only when certificate of mailing is on; the id follows the
                // same placeholder pattern as the Mail.dat id.
                sb.AppendLine("jobpresort.certificateofmailingtype = " + job.JobPresort.CertificateOfMailingType);
                if (!job.JobPresort.CertificateOfMailingAutoid)
                {
                    sb.AppendLine("# Set a unique ID if you are not auto assigning one");
                    sb.AppendLine("#jobpresort.certificateofmailingid = ");
                }
                sb.AppendLine($"jobpresort.certificateofmailingautoid = {job.JobPresort.CertificateOfMailingAutoid}");
            }

            sb.AppendLine();
            sb.AppendLine("# Container Options");
            // Container options are always written. TrayMinHeight, ReportGrossWeight and the tare
            // weights are not written, so read-back leaves those at the target job's values.
            sb.AppendLine($"jobpresort.sackmaxweight = {job.JobPresort.SackMaxWeight}");
            sb.AppendLine($"jobpresort.bundlemaxthickness = {job.JobPresort.BundleMaxThickness}");
            sb.AppendLine($"jobpresort.bundlepreparation = {job.JobPresort.BundlePreparation}");

            sb.AppendLine();
            sb.AppendLine("jobpresort.ctnsizeid = " + job.JobPresort.CtnSizeId);
            // TrayOverflow was read from the raw Value and is written back as stored.
            sb.AppendLine("jobpresort.trayoverflow = " + job.JobPresort.TrayOverflow);
            sb.AppendLine($"jobpresort.trayminfillpct = {job.JobPresort.TrayMinFillPct}");
            sb.AppendLine($"jobpresort.traymaxfillpct = {job.JobPresort.TrayMaxFillPct}");
            sb.AppendLine($"jobpresort.trayoptimizediscount = {job.JobPresort.TrayOptimizeDiscount}");
            sb.AppendLine($"jobpresort.traymaxheight = {job.JobPresort.TrayMaxHeight}");

            sb.AppendLine();
            // SortPlt is always written, and the pallet details below depend on it.
            sb.AppendLine($"jobpresort.sortplt = {job.JobPresort.SortPlt}");
            if (job.JobPresort.SortPlt)
            {
                sb.AppendLine("jobpresort.pltctn = " + job.JobPresort.PltCtn);
                sb.AppendLine($"jobpresort.pltminwt = {job.JobPresort.PltMinwt}");
                sb.AppendLine($"jobpresort.pltmaxwt = {job.JobPresort.PltMaxwt}");

                sb.AppendLine();
                sb.AppendLine($"jobpresort.palletmaxfillpct = {job.JobPresort.PalletMaxFillPct}");
                sb.AppendLine($"jobpresort.palletminlayers = {job.JobPresort.PalletMinLayers}");
                sb.AppendLine($"jobpresort.palletmaxlayers = {job.JobPresort.PalletMaxLayers}");
                // Written under the shortened palletcubicin key that ApplyJobPresort reads.
                sb.AppendLine($"jobpresort.palletcubicin = {job.JobPresort.PalletCubicInches}");

                // Advanced Pallet
                BuildJobPresortPalletAdvanced(job, sb);

            }

            // The PER comparison is exact and case-sensitive, so periodical fields appear only for
            // that class code.
            if (job.JobPresort.Mailclass == "PER")
            {
                sb.AppendLine();
                sb.AppendLine("# Periodicals");
                sb.AppendLine($"jobpresort.peradvpct = {job.JobPresort.PerAdvpct}");
                sb.AppendLine($"jobpresort.pernews = {job.JobPresort.PerNews}");
                sb.AppendLine($"jobpresort.perincounty = {job.JobPresort.PerInCounty}");
                sb.AppendLine("jobpresort.percountyno = " + job.JobPresort.PerCountyNo);
                sb.AppendLine($"jobpresort.perfirmpkg = {job.JobPresort.PerFirmPkg}");
                sb.AppendLine($"jobpresort.perminfirmpkg = {job.JobPresort.PerMinFirmPkg}");
                sb.AppendLine("jobpresort.perpublisher = " + job.JobPresort.PerPublisher);
                sb.AppendLine("jobpresort.perphone = " + job.JobPresort.PerPhone);
                sb.AppendLine("jobpresort.pername = " + job.JobPresort.PerName);
                sb.AppendLine("jobpresort.pernumber = " + job.JobPresort.PerNumber);
                sb.AppendLine("jobpresort.pereditioncode = " + job.JobPresort.PerEditionCode);
                // The issue date is written by interpolating the DateTime, which uses its default
                // format for the current culture.
                sb.AppendLine($"jobpresort.perissuedate = {job.JobPresort.PerIssueDate}");
                sb.AppendLine($"jobpresort.perfreq = {job.JobPresort.PerFreq}");
                sb.AppendLine("jobpresort.pervolumeno = " + job.JobPresort.PerVolumeNo);
                sb.AppendLine("jobpresort.perissueno = " + job.JobPresort.PerIssueNo);
            }

            sb.AppendLine();
            sb.AppendLine("# Mixed Weight Mailing");
            sb.AppendLine($"jobpresort.mixedweight = {job.JobPresort.ManifestMailing}");

            sb.AppendLine();
            // Stored options are written as one line. On read-back that single value is passed to
            // AddAdvancedOption after the stored list has been cleared.
            sb.AppendLine("jobpresort.advancedoptions = " + job.JobPresort.AdvancedOptions);

            // Entry points come last so they follow every setting the facility lookup reads.
            BuildJobPresortEntrypoints(job, sb);
        }

        /// <summary>
        /// Writes each facility by ZIP and discount name. On read-back, the ZIP is looked up again,
        /// so the facility chosen depends on the lookup at load time, not on the stored id.
        /// </summary>
        private static void BuildJobPresortEntrypoints(AQuaJob job, System.Text.StringBuilder sb)
        {
            // The banner is written even when there are no facilities; in that case it is followed
            // only by the acceptance unit line.
            AppendConfigBlockHeader(sb, "Presort Entrypoints");
            // Stays null unless a listed facility has the acceptance unit's id.
            string acceptanceMailFacilityZip = null;
            // Facilities are written in list order. EntryOrder is written explicitly, so read-back
            // does not use the automatic counter.
            foreach (AQuaJobPresortMailfacilityItem item in job.JobPresortMailfacilities.MailfacilityItems)
            {
                // The key is written mixed-case; ApplyConfigItems matches it case-insensitively.
                sb.Append("JobPresortMailfacility = {");
                // No facility id is written, so ApplyMailFacility takes the ZIP lookup path for
                // every entry on read-back.
                sb.Append("MailFacilityZipCode: " + item.EntryZIP + "; ");
                // The discount is written by name, and MapDiscountToId has to recognise that name
                // on read-back or the apply throws.
                sb.Append("Discount: " + item.Discount + "; ");
                sb.Append($"EntryOrder: {item.EntryOrder}; ");
                // Override settings are written only when an override discount id above zero is
                // set.
                if (item.OverrideMailfacilityDiscountId > 0)
                {
                    sb.Append($"OverrideDiscountId: {item.OverrideMailfacilityDiscountId}; ");
                    sb.Append("OverrideRange: " + item.OverrideRange + "; ");
                }
                // AppendLine closes the compound value and ends the line.
                sb.AppendLine("}");

                // The acceptance unit is written as a ZIP when it is one of the listed facilities,
                // and as the raw id otherwise.
                if (item.MailfacilityId == job.JobPresort.AcceptanceUnitId)
                    acceptanceMailFacilityZip = item.EntryZIP;
            }
            // If several facilities share the acceptance unit's id, the ZIP of the last one in the
            // list is used. With no match the raw id is written, which read-back stores without a
            // lookup.
            if (acceptanceMailFacilityZip == null) sb.AppendLine($"jobpresort.acceptanceunitid = {job.JobPresort.AcceptanceUnitId}");
            else sb.AppendLine("jobpresort.acceptanceunit = " + acceptanceMailFacilityZip);
        }

        /// <summary>
        /// Each pallet level's limits are written only when that level is created. The ONDC level
        /// has only a minimum weight.
        /// </summary>
        private static void BuildJobPresortPalletAdvanced(AQuaJob job, System.Text.StringBuilder sb)
        {
            // The palletadvanced flag is written even when off; everything after it depends on it.
            sb.AppendLine($"jobpresort.palletadvanced = {job.JobPresort.PalletAdvanced}");
            if (!job.JobPresort.PalletAdvanced) return;

            sb.AppendLine("# Advanced Palletization");
            sb.AppendLine();


            // Each level's create flag is always written, and its limits follow only when that
            // flag is on.
            sb.AppendLine($"jobpresort.pallet5digitcreate = {job.JobPresort.Pallet5DigitCreate}");
            if (job.JobPresort.Pallet5DigitCreate)
            {
                sb.AppendLine($"jobpresort.pallet5digitminweight = {job.JobPresort.Pallet5DigitMinWeight}");
                sb.AppendLine($"jobpresort.pallet5digitmaxweight = {job.JobPresort.Pallet5DigitMaxWeight}");
                sb.AppendLine($"jobpresort.pallet5digitminlayers = {job.JobPresort.Pallet5DigitMinLayers}");
                sb.AppendLine($"jobpresort.pallet5digitmaxlayers = {job.JobPresort.Pallet5DigitMaxLayers}");
            }

            sb.AppendLine();
            // The merged 5-digit flag has no limits of its own.
            sb.AppendLine($"jobpresort.pallet5digitmergedcreate = {job.JobPresort.Pallet5DigitmergedCreate}");


            sb.AppendLine();
            sb.AppendLine($"jobpresort.pallet3digitcreate = {job.JobPresort.Pallet3DigitCreate}");
            if (job.JobPresort.Pallet3DigitCreate)
            {
                sb.AppendLine($"jobpresort.pallet3digitminweight = {job.JobPresort.Pallet3DigitMinWeight}");
                sb.AppendLine($"jobpresort.pallet3digitmaxweight = {job.JobPresort.Pallet3DigitMaxWeight}");
                sb.AppendLine($"jobpresort.pallet3digitminlayers = {job.JobPresort.Pallet3DigitMinLayers}");
                sb.AppendLine($"jobpresort.pallet3digitmaxlayers = {job.JobPresort.Pallet3DigitMaxLayers}");
            }

            sb.AppendLine();
            sb.AppendLine($"jobpresort.palletscfcreate = {job.JobPresort.PalletScfCreate}");
            if (job.JobPresort.PalletScfCreate)
            {
                sb.AppendLine($"jobpresort.palletscfminweight = {job.JobPresort.PalletScfMinWeight}");
                sb.AppendLine($"jobpresort.palletscfmaxweight = {job.JobPresort.PalletScfMaxWeight}");
                sb.AppendLine($"jobpresort.palletscfminlayers = {job.JobPresort.PalletScfMinLayers}");
                sb.AppendLine($"jobpresort.palletscfmaxlayers = {job.JobPresort.PalletScfMaxLayers}");
            }

            sb.AppendLine();
            sb.AppendLine($"jobpresort.palletndccreate = {job.JobPresort.PalletNdcCreate}");
            if (job.JobPresort.PalletNdcCreate)
            {
                sb.AppendLine($"jobpresort.palletndcminweight = {job.JobPresort.PalletNdcMinWeight}");
                sb.AppendLine($"jobpresort.palletndcmaxweight = {job.JobPresort.PalletNdcMaxWeight}");
                sb.AppendLine($"jobpresort.palletndcminlayers = {job.JobPresort.PalletNdcMinLayers}");
                sb.AppendLine($"jobpresort.palletndcmaxlayers = {job.JobPresort.PalletNdcMaxLayers}");
            }

            sb.AppendLine();
            sb.AppendLine($"jobpresort.palletondccreate = {job.JobPresort.PalletOndcCreate}");
            if (job.JobPresort.PalletOndcCreate)
            {
                // The ONDC level writes a single limit, its minimum weight.
                sb.AppendLine($"jobpresort.palletondcminweight = {job.JobPresort.PalletOndcMinWeight}");
            }

            sb.AppendLine();
            sb.AppendLine($"jobpresort.palletasfcreate = {job.JobPresort.PalletAsfCreate}");
            if (job.JobPresort.PalletAsfCreate)
            {
                sb.AppendLine($"jobpresort.palletasfminweight = {job.JobPresort.PalletAsfMinWeight}");
                sb.AppendLine($"jobpresort.palletasfmaxweight = {job.JobPresort.PalletAsfMaxWeight}");
                sb.AppendLine($"jobpresort.palletasfminlayers = {job.JobPresort.PalletAsfMinLayers}");
                sb.AppendLine($"jobpresort.palletasfmaxlayers = {job.JobPresort.PalletAsfMaxLayers}");
            }

            sb.AppendLine();
            sb.AppendLine($"jobpresort.palletaadcadccreate = {job.JobPresort.PalletAadcAdcCreate}");
            if (job.JobPresort.PalletAadcAdcCreate)
            {
                sb.AppendLine($"jobpresort.palletaadcadcminweight = {job.JobPresort.PalletAadcAdcMinWeight}");
                sb.AppendLine($"jobpresort.palletaadcadcmaxweight = {job.JobPresort.PalletAadcAdcMaxWeight}");
                sb.AppendLine($"jobpresort.palletaadcadcminlayers = {job.JobPresort.PalletAadcAdcMinLayers}");
                sb.AppendLine($"jobpresort.palletaadcadcmaxlayers = {job.JobPresort.PalletAadcAdcMaxLayers}");
            }

            sb.AppendLine();
            sb.AppendLine($"jobpresort.palletomxadccreate = {job.JobPresort.PalletOmxAdcCreate}");
            if (job.JobPresort.PalletOmxAdcCreate)
            {
                sb.AppendLine($"jobpresort.palletomxadcminweight = {job.JobPresort.PalletOmxAdcMinWeight}");
                sb.AppendLine($"jobpresort.palletomxadcmaxweight = {job.JobPresort.PalletOmxAdcMaxWeight}");
                sb.AppendLine($"jobpresort.palletomxadcminlayers = {job.JobPresort.PalletOmxAdcMinLayers}");
                sb.AppendLine($"jobpresort.palletomxadcmaxlayers = {job.JobPresort.PalletOmxAdcMaxLayers}");
            }

            sb.AppendLine();
            sb.AppendLine($"jobpresort.palletmxadcndccreate = {job.JobPresort.PalletMxAdcNdcCreate}");
            if (job.JobPresort.PalletMxAdcNdcCreate)
            {
                sb.AppendLine($"jobpresort.palletmxadcndcminweight = {job.JobPresort.PalletMxAdcNdcMinWeight}");
                sb.AppendLine($"jobpresort.palletmxadcndcmaxweight = {job.JobPresort.PalletMxAdcNdcMaxWeight}");
                sb.AppendLine($"jobpresort.palletmxadcndcminlayers = {job.JobPresort.PalletMxAdcNdcMinLayers}");
                sb.AppendLine($"jobpresort.palletmxadcndcmaxlayers = {job.JobPresort.PalletMxAdcNdcMaxLayers}");
            }

        }

        /// <summary>
        /// Reached only with DoSuppress on; it covers two string settings and two flags.
        /// </summary>
        private static void ApplyJobSuppress(AQuaJob job, ConfigFileItem item)
        {
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobsuppress.suppressaction":
                    job.JobSuppress.SuppressAction = item.StringValue;
                    return;
                case "jobsuppress.dmamps":
                    job.JobSuppress.DmaMps = item.StringValue;
                    return;
                case "jobsuppress.deceased":
                    job.JobSuppress.Deceased = item.BooleanValue;
                    return;
                case "jobsuppress.prison":
                    job.JobSuppress.Prison = item.BooleanValue;
                    return;
                default:
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        private static void BuildJobSuppress(AQuaJob job, System.Text.StringBuilder sb)
        {
            // With suppress off no section is written, so read-back leaves the target's suppress
            // settings unchanged.
            if (!job.JobSpec.DoSuppress) return;

            AppendConfigBlockHeader(sb, "Suppress Parameters");
            sb.AppendLine("jobsuppress.suppressaction = " + job.JobSuppress.SuppressAction);
            sb.AppendLine("jobsuppress.dmamps = " + job.JobSuppress.DmaMps);
            // Deceased is written only when it is on, while prison is always written.
            if (job.JobSuppress.Deceased)
            {
                sb.AppendLine($"jobsuppress.deceased = {job.JobSuppress.Deceased}");
            }
            // Prison is written as True or False in every case.
            sb.AppendLine($"jobsuppress.prison = {job.JobSuppress.Prison}");
        }

        /// <summary>
        /// Reached only with DoMatch on. Type and action can each be given by id or by name, and
        /// each key sets its own property.
        /// </summary>
        private static void ApplyJobMatch(AQuaJob job, ConfigFileItem item)
        {
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobmatch.exactmatch":
                    job.JobMatch.ExactMatch = item.BooleanValue;
                    return;
                case "jobmatch.exactmatchfield":
                    job.JobMatch.ExactMatchField = item.StringValue;
                    return;
                case "jobmatch.exactmatchactionid":
                    job.JobMatch.ExactMatchActionId = TryIntValue(item);
                    return;
                case "jobmatch.exactmatchaction":
                    job.JobMatch.ExactMatchAction = item.StringValue;
                    return;
                case "jobmatch.match":
                    job.JobMatch.Match = item.StringValue;
                    return;
                case "jobmatch.matchlevel":
                    job.JobMatch.MatchLevel = item.StringValue;
                    return;
                case "jobmatch.usenicknames":
                    job.JobMatch.UseNicknames = item.BooleanValue;
                    return;
                case "jobmatch.matchtypeid":
                    job.JobMatch.MatchTypeId = TryIntValue(item);
                    return;
                case "jobmatch.matchtype":
                    job.JobMatch.MatchType = item.StringValue;
                    return;
                case "jobmatch.matchactionid":
                    job.JobMatch.MatchActionId = TryIntValue(item);
                    return;
                case "jobmatch.matchaction":
                    job.JobMatch.MatchAction = item.StringValue;
                    return;
                case "jobmatch.multibuyerflag":
                    job.JobMatch.MultibuyerFlag = item.BooleanValue;
                    return;
                case "jobmatch.multibuyerreport":
                    job.JobMatch.MultibuyerReport = item.BooleanValue;
                    return;
                case "jobmatch.multibuyerfile":
                    job.JobMatch.MultibuyerFile = item.BooleanValue;
                    return;
                case "jobmatch.dupedrop":
                    job.JobMatch.DupeDrop = item.BooleanValue;
                    return;
                case "jobmatch.dupeset":
                    job.JobMatch.DupeSet = item.BooleanValue;
                    return;
                case "jobmatch.prioritylist":
                    job.JobMatch.PriorityList = item.BooleanValue;
                    return;
                case "jobmatch.priorityfield":
                    job.JobMatch.PriorityField = item.BooleanValue;
                    return;
                default:
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        private static void BuildJobMatch(AQuaJob job, System.Text.StringBuilder sb)
        {
            // With match off no section is written.
            if (!job.JobSpec.DoMatch) return;

            AppendConfigBlockHeader(sb, "Match Parameters");

            // A stored "L" is written as "N".
            sb.AppendLine("jobmatch.match = " + (job.JobMatch.Match == "L" ? "N" : job.JobMatch.Match));
            // Match type and match action are written by name, not by id.
            sb.AppendLine("jobmatch.matchtype = " + job.JobMatch.MatchType);
            // Nicknames are written only when MatchTypeId is 1000.
            if (job.JobMatch.MatchTypeId == 1000) sb.AppendLine($"jobmatch.usenicknames = {job.JobMatch.UseNicknames}");
            sb.AppendLine("jobmatch.matchaction = " + job.JobMatch.MatchAction);
            sb.AppendLine("jobmatch.matchlevel = " + job.JobMatch.MatchLevel);
            sb.AppendLine($"jobmatch.dupedrop = {job.JobMatch.DupeDrop}");
            sb.AppendLine($"jobmatch.dupeset = {job.JobMatch.DupeSet}");
            // Multibuyer flags are written only for match "C".
            if (job.JobMatch.Match == "C")
            {
                sb.AppendLine($"jobmatch.multibuyerfile = {job.JobMatch.MultibuyerFile}");
                sb.AppendLine($"jobmatch.multibuyerreport = {job.JobMatch.MultibuyerReport}");
                sb.AppendLine($"jobmatch.multibuyerflag = {job.JobMatch.MultibuyerFlag}");
            }

            // ExactMatch is always written; its field and action follow only when it is on.
            sb.AppendLine($"jobmatch.exactmatch = {job.JobMatch.ExactMatch}");
            if (job.JobMatch.ExactMatch)
            {
                sb.AppendLine("jobmatch.exactmatchfield = " + job.JobMatch.ExactMatchField);
                sb.AppendLine("jobmatch.exactmatchaction = " + job.JobMatch.ExactMatchAction);
            }
        }
        /// <summary>
        /// File settings go to the supplement, not to the job. The caller decides how to use them.
        /// </summary>
        internal static void ApplyJobFile(AQuaJob job, ConfigFileSupplement supplement, ConfigFileItem item)
        {
            // No service gate applies to these keys. jobfilepaf.* keys arrive here too, because
            // ApplyConfigItems routes both prefixes to this method.
            switch (item.KeyName.ToLowerInvariant())
            {
                case "jobfile.fielddefs":
                    supplement.FieldDef = item.StringValue;
                    return;
                case "jobfile.inputformatid":
                    // The input format id must parse as an integer; TryIntValue reports anything
                    // else with the key name.
                    supplement.InputFormatId = TryIntValue(item);
                    return;
                case "jobfile.inputformat":
                    supplement.InputFormat = item.StringValue;
                    return;
                case "jobfile.inputhasheader":
                    // A blank value is stored as an empty string, meaning unspecified. Anything
                    // else is normalised through BooleanValue to "True" or "False".
                    if (string.IsNullOrWhiteSpace(item.StringValue))
                        supplement.InputHasHeader = "";
                    else
                        supplement.InputHasHeader = item.BooleanValue.ToString();
                    return;
                case "jobfile.inputlayout":
                    supplement.InputLayout = item.StringValue;
                    // break instead of return; nothing follows the switch, so the effect is the
                    // same.
                    break;
                case "jobfilepaf.listid":
                    // List and document ids must parse as integers.
                    supplement.ListId = TryIntValue(item);
                    break;
                case "jobfilepaf.pdocid":
                    supplement.PDocId = TryIntValue(item);
                    break;
                default:
                    throw new ConfigValueException($"Configuration error: [{item.KeyName}] is an unknown configuration parameter. Check the spelling of the parameter name.");
            }
        }

        /// <summary>
        /// Maps a discount name, trimmed and case-insensitive, to its id: DNDC 1, DADC 2, DSCF 3,
        /// DDU 4, OTHER 5. Null maps to -1, which ApplyMailFacility reports as not specified. Any
        /// other text throws.
        /// </summary>
        private static int MapDiscountToId(string discount)
        {
            // Null is kept apart from an unknown name so that ApplyMailFacility can report it as a
            // missing discount.
            if (discount == null) return -1;
            // Lower-casing happens before trimming, so " DSCF " becomes "dscf" and maps to 3.
            switch (discount.ToLowerInvariant().Trim())
            {
                case "dndc":
                    return 1;
                case "dadc":
                    return 2;
                case "dscf":
                    return 3;
                case "ddu":
                    return 4;
                case "other":
                    return 5;
                default:
                    // An empty or whitespace-only name reaches this default and is reported as
                    // invalid rather than as missing.
                    throw new ConfigValueException($"Discount: {discount} is invalid.\r\nAvailable options: DNDC, DADC, DSCF, DDU, or OTHER.");
            }
        }

        /// <summary>
        /// Passes false for allowTemporalNouns and is used for issue dates, database dates and
        /// campaign dates.
        /// </summary>
        internal static DateTime TryDateValue(ConfigFileItem item) => ToDateTime(item, false);

        /// <summary>
        /// Passes true for allowTemporalNouns and is used for drop, due, pickup and scheduled-ship
        /// dates.
        /// </summary>
        internal static DateTime TryMailingDateValue(ConfigFileItem item) => ToDateTime(item, true);

        /// <summary>
        /// Returns the date part only. A time of day in the input is dropped, and the optional
        /// today value fixes the reference date for relative words.
        /// </summary>
        public static DateTime DateTimeDropped(string dropdateString, DateTime? today = default)
        {
            // The today argument is passed straight through as the reference day for relative
            // words; .Date then removes any time of day.
            return AQuaJob.ToDateTime(dropdateString, true, today).Date;
        }

        /// <summary>
        /// Any exception from parsing is replaced by one that names the key. The underlying parse
        /// error is not carried along.
        /// </summary>
        private static DateTime ToDateTime(ConfigFileItem item, bool allowTemporalNouns)
        {
            try
            {
                // The reference date is left null, so AQuaJob.ToDateTime resolves relative words
                // against its own default.
                return AQuaJob.ToDateTime(item.StringValue, allowTemporalNouns, default(DateTime?));
            }
            catch
            {
                // The bare catch turns any failure, not only a parse error, into this message.
                throw new ConfigValueException($"Configuration File Error: {item.KeyName} is not a date as expected.");
            }
        }

        /// <summary>
        /// Any failure reading the integer is reported as a ConfigValueException naming the key.
        /// </summary>
        internal static int TryIntValue(ConfigFileItem item)
        {
            try
            {
                // IntValue does the parsing; the bare catch maps every failure to one message
                // naming the key.
                return item.IntValue;
            }
            catch
            {
                throw new ConfigValueException($"Configuration File Error: {item.KeyName} is not an integer as expected.");
            }
        }

        /// <summary>
        /// A negative value is rejected inside the try block, so it surfaces with the same "not a
        /// number" message as text that does not parse. For example, -1.5 and "abc" give the same
        /// error.
        /// </summary>
        internal static decimal TryNonnegativeDecimalValue(ConfigFileItem item)
        {
            try
            {
                var val = item.DecimalValue;
                // Zero passes; only values below zero are refused. The exception thrown here is
                // caught by the catch below and replaced by the keyed message.
                if (val < 0) throw new ConfigValueException();
                return val;
            }
            catch
            {
                // Every failure in the try block, parse or range, ends as this one message.
                throw new ConfigValueException($"Configuration File Error: {item.KeyName} is not a number as expected.");
            }
        }
    }
}
